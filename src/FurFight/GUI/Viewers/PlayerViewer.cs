/*
 * Shows a player's icon sprite in an Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
	public sealed class PlayerViewer : BaseTargetViewer<Sprite>
	{
		[SerializeField]
		private Image playerIcon = null;

		/// <summary>
		/// Does not call base.Show, so only the sprite changes and the stored target is not
		/// updated.
		/// </summary>
		public override void Show(Sprite target)
		{
            playerIcon.sprite = target;
		}
	}
}
