/*
 * One selectable powerup slot. Show sets the button's image from the data and wires the click to
 * OnChosen, which passes the powerup type and this slot's local x position to the data's callback.
 */
using System;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
	public sealed class PowerupViewer : BaseTargetViewer<PowerupViewer.PowerupViewerData>
	{
		[SerializeField]
		private Button						 viewerButton		  = null;

		public override void Show(PowerupViewerData target)
		{
			base.Show(target);

			if (viewerButton != null)
			{
                viewerButton.image.sprite		= Target.powerupImage;

                // Clearing the listeners first stops repeated Show calls from running OnChosen
                // several times per click.
                viewerButton.onClick.RemoveAllListeners();
				viewerButton.onClick.AddListener(OnChosen);
			}
		}

		private void OnChosen()
		{
			if (Target != null)
			{
				// The slot's local x is passed so the parent can move its selection indicator over
				// this slot.
				Target.onChosen(Target.powerupType, this.transform.localPosition.x);
			}
		}
		
		public sealed class PowerupViewerData
		{
			public readonly string					powerupType					 = null;
			public readonly int						powerupLevel				 = 0;
			public readonly Sprite					powerupImage				 = null;
			/// <summary>
			/// The constructor always replaces this default, so the callback is whatever the caller
			/// supplied.
			/// </summary>
			public readonly Action<string, float>	onChosen					 = delegate(string a, float b) {};
		
			public PowerupViewerData(string powerupType, Sprite powerupImage, int powerupLevel, Action<string, float> onChosen)
			{
				this.powerupType				 = powerupType;
				this.powerupLevel				 = powerupLevel;
				this.powerupImage				 = powerupImage;
				this.onChosen					 = onChosen;
			}
		}
	}
}
