/*
 * Moves a CharacterController each fixed step from the IPlayerInput movement vector on the same
 * object, with the step chosen by PlayerStatus states, and turns the character toward aim or
 * movement. DoFixedUpdate rotates first, so the backward-move penalty is measured against the new
 * facing. DoUpdate sends yaw, local position and raw movement input to any static listeners. Both
 * Do methods need an outside caller.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour {
	public PlayerMovementProperties movementProperties;

	private CharacterController _characterController;
	private IPlayerInput _playerInput;
	private PlayerStatus _playerStatus;

	public delegate void UpdatePlayerDirectionDelegate(float yawAngle);
	public static event UpdatePlayerDirectionDelegate UpdatePlayerDirectionAction;
	public delegate void UpdatePlayerPositionDelegate(Vector3 position);
	public static event UpdatePlayerPositionDelegate UpdatePlayerPositionAction;
	public delegate void UpdatePlayerMovementInputDelegate(Vector2 movementInput);
	public static event UpdatePlayerMovementInputDelegate UpdatePlayerMovementInputAction;

	private void Awake() {
		this._characterController = this.gameObject.GetComponent<CharacterController>();
		this._playerInput = this.gameObject.GetComponent<IPlayerInput>();
		this._playerStatus = this.gameObject.GetComponent<PlayerStatus>();
	}

	public void DoFixedUpdate() {
		this.RotateCharacter();
		Vector2 moveStep = this.CalculateMoveStep(this._playerInput.movementVector);

		this._characterController.Move(new Vector3(moveStep.x, 0, moveStep.y));
	}

	public void DoUpdate() {
		if (UpdatePlayerDirectionAction != null) {
			UpdatePlayerDirectionAction(this.transform.localRotation.eulerAngles.y);
		}

		if (UpdatePlayerPositionAction != null) {
			UpdatePlayerPositionAction(this.transform.localPosition);
		}

		if (UpdatePlayerMovementInputAction != null) {
			UpdatePlayerMovementInputAction(this._playerInput.movementVector);
		}
	}

	/// <summary>
	/// States are checked in a fixed priority: dead, charge, knockback, action stop, casting, speed
	/// buff or debuff, then normal. Charge and knockback steps skip the fixedDeltaTime scaling, so
	/// their vectors are distances per step.
	/// </summary>
	public Vector2 CalculateMoveStep(Vector2 movementInput) {
		Vector2 moveStep = Vector2.zero;

		if (this._playerStatus.isDead) // Dead
			return Vector2.zero;

		// Check status angle
		if (this._playerStatus.isCharge) { // charge
			moveStep = this._playerStatus.chargeDirection;
		} else if (this._playerStatus.isKnockback) { // Knockback
			moveStep = this._playerStatus.knockbackDirection * this._playerStatus.knockbackAmount;
		} else if (this._playerStatus.isActionStop) {
			moveStep = Vector2.zero;
		} else if (this._playerStatus.isCasting) {
			moveStep = Vector2.zero;
		} else if (this._playerStatus.isSpeedDebuff || this._playerStatus.isSpeedBuff) {
			float angle = 0;
			if (movementInput != Vector2.zero) {
				angle = Vector2.Angle(new Vector2(this.transform.forward.x, this.transform.forward.z), movementInput);
			}
			
			// Past 90 degrees from facing, the factor blends from 1 at 90 down to
			// backMoveCoeficient at 180; at 135 with a coefficient of 0.5 it is 0.5*0.5+0.5 =
			// 0.75.
			if (angle > 90f) {
				moveStep = movementInput * (this.movementProperties.backMoveCoeficient * ((angle - 90f) / 90f) + (1f - ((angle - 90f) / 90f)));
			} else {
				moveStep = movementInput;
			}
			// The buff and debuff case differs from normal only by this extra factor.
			moveStep *= this._playerStatus.speedCoeficient;

			moveStep = moveStep * this.movementProperties.movementSpeed * Time.fixedDeltaTime;
		} else { // Normal
			float angle = 0;
			if (movementInput != Vector2.zero) {
				angle = Vector2.Angle(new Vector2(this.transform.forward.x, this.transform.forward.z), movementInput);
			}
			
			if (angle > 90f) {
				moveStep = movementInput * (this.movementProperties.backMoveCoeficient * ((angle - 90f) / 90f) + (1f - ((angle - 90f) / 90f)));
			} else {
				moveStep = movementInput;
			}

			moveStep = moveStep * this.movementProperties.movementSpeed * Time.fixedDeltaTime;
		}
		
		return moveStep;
	}

	private void RotateCharacter() {
		if (this._playerStatus.isDead)
			return;

		if (!this._playerStatus.isKnockback && !this._playerStatus.isActionStop)
        {
            // Aim turns the character before movement does, and movement only turns it when no aim
            // is kept.
            if (this._playerInput.isAimActive || (this._playerInput.isAiming && this._playerInput.aimingVector != Vector2.zero))
            {
                this.transform.localRotation = Quaternion.LookRotation(new Vector3(this._playerInput.aimingVector.x, 0, this._playerInput.aimingVector.y));
            }
			else if (!this._playerInput.isAiming && this._playerInput.movementVector != Vector2.zero)
            {
				this.transform.localRotation = Quaternion.LookRotation(new Vector3(this._playerInput.movementVector.x, 0, this._playerInput.movementVector.y));
			}
		}
	}
}
