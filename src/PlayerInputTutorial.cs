/*
 * A release made without aiming clears the basic or special flag and counts one click, while an
 * aimed release zeroes the count.
 */
using UnityEngine;

public class PlayerInputTutorial : PlayerInput
{
	public int clickCount = 0;

	protected override void AimActive(int currentAbility) {
		base.AimActive(currentAbility);

		clickCount = 0;
	}

	protected override void AimNotActive(int currentAbility) {
		switch (currentAbility) {
		case 0:
			_doBasicAction = false;
			break;
			
		case 1:
			_doSpecialAction = false;
			break;
		}

		clickCount++;
	}
}
