/*
 * Drives an AI character's motion: a NavMeshAgent handles normal pathing, while charges and
 * knockbacks move the character directly through the CharacterController. Each fixed step,
 * PlayerAIController calls DoRotateCharacter and then DoFixedUpdate for the character it owns, and
 * it calls UpdateMovementDestination when the AI picks a new point. Agent speed is recomputed
 * every step from the PlayerStatus flags, so a status change takes effect without resetting the
 * path.
 */
using UnityEngine;
using FurFight.Framework.Data;

namespace FurFight.AI
{
	[RequireComponent(typeof(NavMeshAgent))]
	public class PlayerAIMovement : MonoBehaviour
	{
		public PlayerMovementProperties movementProperties;

		private CharacterController _characerController;
		private NavMeshAgent _navMeshAgent;
		private PlayerStatus _playerStatus;

		private void Awake()
		{
			_navMeshAgent = GetComponent<NavMeshAgent>();
			// Agent rotation is turned off so that DoRotateCharacter alone sets facing.
			_navMeshAgent.updateRotation = false;
			_navMeshAgent.speed = movementProperties.movementSpeed;
			_playerStatus = gameObject.GetComponent<PlayerStatus>();
			_characerController = GetComponent<CharacterController> ();
		}

		public void DoFixedUpdate(Vector2 movementVector)
		{
			float moveSpeed = CalculateMoveSpeed(movementVector);
			_navMeshAgent.speed = moveSpeed;
			//if a player is charging or knockedback then we force the character controller to move them
			//in the given direction
			if (!_playerStatus.isDead)
			{
				// In these states CalculateMoveSpeed has returned zero, so the agent stands still
				// and only this direct move displaces the character.
				if (_playerStatus.isCharge || _playerStatus.isKnockback)
				{
					Vector2 moveStep = CalculateMoveStep();
						// The step is not scaled by delta time, so its length is the distance
						// moved per fixed step.
						_characerController.Move(new Vector3(moveStep.x, 0, moveStep.y));
				}
			}
		}

		/// <summary>
		/// Any blocking state gives zero. Otherwise movement up to 90 degrees from facing keeps
		/// full speed, and beyond that the speed blends linearly toward movementSpeed ×
		/// backMoveCoeficient at 180 degrees. For example, speed 6, coefficient 0.5 and angle 135
		/// give 6 × (0.5 × 0.5 + 0.5) = 4.5.
		/// </summary>
		public float CalculateMoveSpeed(Vector2 movementInput)
		{
			//return zero if knockedback AF
			if (_playerStatus.isDead) return 0;
			if (_playerStatus.isCharge) return 0;
			if (_playerStatus.isKnockback) return 0;
			if (_playerStatus.isActionStop) return 0;
			if (_playerStatus.isCasting) return 0;
			// Buffs and debuffs share one path: speedCoeficient scales the same angle-based
			// result.
			if (_playerStatus.isSpeedDebuff || _playerStatus.isSpeedBuff)
			{
				float offsetAngle = 0;
				// A zero input has no direction, so the angle stays 0 and full speed applies.
				if (movementInput != Vector2.zero)
				{
					offsetAngle = Vector2.Angle(new Vector2(transform.forward.x, transform.forward.z), movementInput);
				}
				if (offsetAngle > 90)
				{
					return (movementProperties.movementSpeed * _playerStatus.speedCoeficient) * (movementProperties.backMoveCoeficient * ((offsetAngle - 90) / 90) + (1 - ((offsetAngle - 90) / 90)));
				}
				return movementProperties.movementSpeed * _playerStatus.speedCoeficient;
			}
			float offsetAngleMove = 0;
			if (movementInput != Vector2.zero)
			{
				offsetAngleMove = Vector2.Angle(new Vector2(transform.forward.x, transform.forward.z), movementInput);
			}
			if (offsetAngleMove > 90)
			{
				return movementProperties.movementSpeed * (movementProperties.backMoveCoeficient * ((offsetAngleMove - 90) / 90) + (1 - ((offsetAngleMove - 90) / 90)));
			}
			return movementProperties.movementSpeed;
		}

		public Vector2 CalculateMoveStep()
		{
			Vector2 moveStep = Vector2.zero;
			// A dead character gets a zero step. Charge is checked before knockback, so charge
			// wins when both flags are set.
			if (_playerStatus.isDead)
			{
			}
			else if (_playerStatus.isCharge)
			{
				moveStep = _playerStatus.chargeDirection;
			}
			else if (_playerStatus.isKnockback)
			{
				// Knockback direction is scaled by knockbackAmount, while charge direction is used
				// as is.
				moveStep = _playerStatus.knockbackDirection * _playerStatus.knockbackAmount;
			}

			return moveStep;
		}

		public void DoRotateCharacter(bool isAimActive, Vector2 movementVector, Vector2 aimVector)
		{
			//don't adjust the rotation of the character if they are dead
			if (_playerStatus.isDead)
			{
				return;
			}
			// Knockback and action stops freeze facing. Aim wins over movement while any action
			// button is held, and zero vectors are skipped so the last facing is kept.
			if (!_playerStatus.isKnockback && !_playerStatus.isActionStop)
			{
				if (isAimActive && aimVector != Vector2.zero)
				{
					transform.localRotation = Quaternion.LookRotation(new Vector3(aimVector.x, 0, aimVector.y));
				}
				else if (!isAimActive && movementVector != Vector2.zero)
				{
					transform.localRotation = Quaternion.LookRotation(new Vector3(movementVector.x, 0, movementVector.y));
				}
			}
		}

		public void UpdateMovementDestination(Vector3 destination)
		{
			// PlayerAIController disables the agent on non-master clients, so this steers the
			// character only on the master client.
			_navMeshAgent.destination = destination;
		}
	}
}
