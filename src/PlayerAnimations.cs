/*
 * Feeds a character's Animator from movement input and fires trigger animations for death, idle
 * and hits, with optional switching of the eye texture. PlayerController calls DoUpdate each late
 * frame with the owner's movement vector. That vector is turned into X and Y parameters relative
 * to where the character faces, and PlayerStatus flags can force the idle values instead.
 */
using UnityEngine;

using FurFight.Framework;
using FurFight.Framework.Constans;

[RequireComponent(typeof(PlayerStatus))]
[RequireComponent(typeof(Animator))]
public class PlayerAnimations : MonoBehaviour
{
	/// <summary>
	/// When true, each DoUpdate call also runs DoEyesAnimation.
	/// </summary>
	public bool _animateEyes;
    

    [SerializeField]
	public Transform _eyesBone;
    [SerializeField]
	public Renderer _eyesMaterial;
    
	private Animator _animator;
	private PlayerStatus _playerStatus; 
    
	private void Awake()
	{
		_animator = gameObject.GetComponent<Animator>();
		_playerStatus = gameObject.GetComponent<PlayerStatus>();
	}
	
	public void DoUpdate(Vector2 movementVector)
	{
		MovementAnimationFromMovementVector(movementVector);
		if (_animateEyes)
		{
			DoEyesAnimation();
		}
	}
    
	private void MovementAnimationFromMovementVector(Vector2 movementInput)
	{
		float inputX = 0;
		float inputY = 0;
		bool isIdle = true;
		
		// While the player is dead, knocked back or action-stopped, input is ignored and zeros
		// with isIdle true are sent.
		if (_playerStatus.isDead ||
			_playerStatus.isKnockback ||
			_playerStatus.isActionStop)
		{}
		else
		{
			if (movementInput!= Vector2.zero)
			{
				// Signed angle in degrees from the input direction to the facing direction.
				// Example: facing +x (0°) with input +y (90°) gives DeltaAngle(90, 0) = -90, so X
				// = sin(-90°) = -1 and Y = 0.
				float angle = Mathf.DeltaAngle(Mathf.Atan2(movementInput.y, movementInput.x) * Mathf.Rad2Deg, Mathf.Atan2(transform.forward.z, transform.forward.x) * Mathf.Rad2Deg);
				inputX = Mathf.Sin(angle * Mathf.Deg2Rad);
				inputY = Mathf.Cos(angle * Mathf.Deg2Rad);
				// When moving backwards (Y below zero), X is mirrored. Example: an angle of 135°
				// gives X ≈ 0.71 and Y ≈ -0.71, and X then becomes -0.71.
				if (inputY < 0)
				{
					inputX = -inputX;
				}
				
				// Scaling by the input length clamped to 0..1 keeps both parameters within -1..1,
				// and a half-pushed stick gives half values.
				inputX *= Mathf.Clamp(movementInput.magnitude, 0, 1);
				inputY *= Mathf.Clamp(movementInput.magnitude, 0, 1);
				
				isIdle = false;
			}
		}
		

		DoMovementAnimation(new Vector2(inputX, inputY), isIdle);
	}
	
	public void DoMovementAnimation(Vector2 movementAnimationVector, bool isIdle)
	{
		_animator.SetFloat("X", movementAnimationVector.x);
		_animator.SetFloat("Y", movementAnimationVector.y);
		_animator.SetBool("isIdle", isIdle);
	}
    
	public void DoEyesAnimation()
	{
		// The bone's local z works as a selector. A value inside [n-0.01, n+0.01) for n = 0.1 to
		// 0.9 picks one of nine texture offsets, three across x in each of three rows down y. A z
		// between these bands leaves the offset unchanged.
		if (_eyesBone.localPosition.z >= 0.09f && _eyesBone.localPosition.z < 0.11f)
		{
			_eyesMaterial.material.mainTextureOffset = new Vector2(0.000f, 0);
		}
		if (_eyesBone.localPosition.z >= 0.19f && _eyesBone.localPosition.z < 0.21f)
		{
			_eyesMaterial.material.mainTextureOffset = new Vector2(0.328f, 0);
		}
		if (_eyesBone.localPosition.z >= 0.29f && _eyesBone.localPosition.z < 0.31f)
		{
			_eyesMaterial.material.mainTextureOffset = new Vector2(0.656f, 0);
		}
		if (_eyesBone.localPosition.z >= 0.39f && _eyesBone.localPosition.z < 0.41f)
		{
			_eyesMaterial.material.mainTextureOffset = new Vector2(0.000f, -0.328f);
		}
		if (_eyesBone.localPosition.z >= 0.49f && _eyesBone.localPosition.z < 0.51f)
		{
			_eyesMaterial.material.mainTextureOffset = new Vector2(0.328f, -0.328f);
		}
		if (_eyesBone.localPosition.z >= 0.59f && _eyesBone.localPosition.z < 0.61f)
		{
			_eyesMaterial.material.mainTextureOffset = new Vector2(0.656f, -0.328f);
		}
		if (_eyesBone.localPosition.z >= 0.69f && _eyesBone.localPosition.z < 0.71f)
		{
			_eyesMaterial.material.mainTextureOffset = new Vector2(0.000f, -0.656f);
		}
		if (_eyesBone.localPosition.z >= 0.79f && _eyesBone.localPosition.z < 0.81f)
		{
			_eyesMaterial.material.mainTextureOffset = new Vector2(0.328f, -0.656f);
		}
		if (_eyesBone.localPosition.z >= 0.89f && _eyesBone.localPosition.z < 0.91f)
		{
			_eyesMaterial.material.mainTextureOffset = new Vector2(0.656f, -0.656f);
		}
	}

	
	public void DoDeathAnimation()
	{
		// Speed is reset to 1 before the trigger, so the death clip plays at the normal rate.
		_animator.speed = 1;
		_animator.SetTrigger("DeathTrigger");
	}

	public void DoIdleAnimation()
	{
		_animator.speed = 1;
		_animator.SetTrigger("Idle2Trigger");
	}
	
	public void DoHitAnimation()
	{
		// Hits do not animate while action stop is on.
		if (!_playerStatus.isActionStop)
		{
			_animator.SetTrigger("HitTrigger");
		}
	}
}
