/*
 * Fills a row of powerup slots and moves a selection indicator to the chosen one. Show hides every
 * slot, then shows one slot per powerup, taking the icon from the ability icon table by matching
 * the ability type's name to the powerup type. A click in any slot comes back through
 * OnPowerupChosen, which moves the indicator and raises PowerupChosen. ResetIndicatorPosition puts
 * the indicator back over the first slot.
 */
using System;

using FurFight.Framework.Data.CharactersData.PowerupsData;
using FurFight.Framework.Data.Records;
using System.Collections.Generic;

using ValviLix.UnityDatabase;

using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace FurFight.GUI.Viewers
{
	public sealed class PowerupsViewer : BaseTargetViewer<PowerupsViewer.PowerupsViewerData>
	{
		[SerializeField]
		private List<PowerupViewer> powerupsVieweres = null;
		[SerializeField]
		private Transform selectedIndicator = null;

		public event Action<string> PowerupChosen = delegate(string a) {};

		public override void Show(PowerupsViewerData target)
		{
			base.Show(target);

			if (powerupsVieweres != null && powerupsVieweres.Any() == true)
			{
				// Every slot is hidden first, so slots left from an earlier, longer list do not
				// stay visible.
				powerupsVieweres.ForEach(v => { v.Hide(); });
			}

			var powerupsIconData = UDB.RuntimeInstance.GetTable<AbilitiesIconRecord>().Records;

			// Slots past the last powerup stay hidden.
			for (int i = 0; i < powerupsVieweres.Count && i < Target.powerups.Count(); i++)
			{
				// Example: with 4 slots and 2 powerups, slots 0 and 1 are filled and slots 2 and 3
				// stay hidden.
				PowerupData powerup = Target.powerups.ElementAtOrDefault(i);

				// The icon record is found by comparing AbilityType as a string with the powerup
				// type.
				powerupsVieweres[i].Show(new PowerupViewer.PowerupViewerData(powerup.PowerupType, powerupsIconData.FirstOrDefault(r => r.AbilityType.ToString() == powerup.PowerupType).Icon, powerup.PowerupLevel, OnPowerupChosen));
			}
		}

		public void IndicatorActivity(bool activity)
		{
			if (selectedIndicator != null)
			{
				selectedIndicator.gameObject.SetActive(activity);
			}
		}

		private void OnPowerupChosen(string powerup, float xPosition)
		{	
			if (selectedIndicator != null)
			{
				// Only x follows the clicked slot; y is kept, and the two-argument Vector3
				// constructor sets z to 0.
				selectedIndicator.transform.localPosition = new Vector3(xPosition, selectedIndicator.transform.localPosition.y);
			}

			PowerupChosen(powerup);
		}

		public void ResetIndicatorPosition()
		{
			if (selectedIndicator != null)
			{
				// Uses the first slot's x, so at least one slot must be configured.
				selectedIndicator.transform.localPosition = new Vector3(powerupsVieweres[0].transform.localPosition.x, selectedIndicator.transform.localPosition.y);
			}
		}

		public sealed class PowerupsViewerData
		{
			public readonly IEnumerable<PowerupData> powerups;

			public PowerupsViewerData(IEnumerable<PowerupData> powerups)
			{
				this.powerups = powerups;
			}
		}
	}
}
