/*
 * Plays a looping loading animation while shown and pauses it when hidden.
 */
using DG.Tweening;

using UnityEngine;

namespace FurFight.GUI.Viewers
{
	public sealed class LoadingViewer : BaseViewer
	{
		[SerializeField]
		private DOTweenAnimation loaddingAnimation = null;

		public override void Show()
		{
			base.Show();

			// The animation starts from its beginning on every Show.
			loaddingAnimation.DORestart(false);
		}

		public override void Hide()
		{
			loaddingAnimation.DOPause();
			base.Hide();
		}
	}
}
