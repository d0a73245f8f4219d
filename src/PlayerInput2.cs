/*
 * Turns touch input into movement, aiming and ability commands for the player, and exposes them
 * through the IPlayerInput properties. DoUpdate polls the touches each frame, binding every new
 * finger to a screen zone and measuring later positions of that finger against centers supplied by
 * GUI event handlers. Ability and powerup requests stay latched until DoResetPlayerInput clears
 * them, so a consumer reads the flags and then resets them. The GUI is told about the movement
 * finger through the static update and unfollow events, and BlockControls can mute any of the four
 * controls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerInput2 : IPlayerInput {
	public static event GetLocalFrameDelegate GetLocalFrameAction;
	public static event GetGUIInitializationValuesDelegate GetGUIInitializationValuesAction;
	public static event GetGUIMovementCenterDelegate GetGUIMovementCenterAction;
	public static event GetGUIBasicCenterDelegate GetGUIBasicCenterAction;
	public static event GetGUISpecialCenterDelegate GetGUISpecialCenterAction;
	public static event GUIFolowInputDelegate GUIFolowInputAction;
	public static event GUIUnfolowInputDelegate GUIUnfolowInputAction;
	public static event GUIUpdateInputDelegate GUIUpdateInputAction;

	protected Vector2 _GUIability01Center;
	protected Vector2 _GUIability02Center;
	protected float _GUIability01Radius;
	protected float _GUIability02Radius;
	protected float _GUImovementRadius;
	protected float _GUIaimingRadius;

	protected float _canvasScale;

	protected Vector2 _movementVector;
	protected Vector2 _aimingVector;
	protected bool _isAiming;
	protected bool _drawAimer;
	protected bool _isAimActive;
	protected bool _doBasicAction;
	protected bool _doBasicActionAutoAim;
	protected Vector2 _basicActionVector;
	protected bool _doSpecialAction;
	protected bool _doSpecialActionAutoAim;
	protected Vector2 _specialActionVector;
	protected bool _doPowerupAction;
	protected bool _doPowerupActionAutoAim;
	protected int _currentAbility;

	protected Touch currentTouch;

	protected bool[] _blockedControls = new bool[4];

	protected class MyTouch {
		public Vector2 position;
		public int fingerId;

		public MyTouch() {
			this.position = Vector2.zero;
			this.fingerId = -1;
		}
	}

	protected MyTouch movementFirstTouch = new MyTouch();
	protected MyTouch basicAbilityFirstTouch = new MyTouch();
	protected MyTouch specialAbilityFirstTouch = new MyTouch();

	protected Vector2 lastInputVector;
	protected int lastAimFrame;
	/// <summary>
	/// Aim state is kept for this long after the last aim frame; at a fixed step of 0.02 s, 1
	/// second gives 50 frames.
	/// </summary>
	public float aimingTime = 1f; // segundos.
	public float aimingTimeFrames {
		get{ return (int)(aimingTime / Time.fixedDeltaTime); }
	}

    public override Vector2 movementVector {
        get { return this._movementVector; }
    }

    public override Vector2 aimingVector {
        get { return this._aimingVector; }
    }

    public override bool isAiming {
        get { return this._isAiming; }
    }

    public override bool drawAimer {
        get { return this._drawAimer; }
    }

    public override bool isAimActive {
        get { return this._isAimActive; }
    }

    public override bool doBasicAction {
        get { return this._doBasicAction; }
    }

    public override bool doBasicActionAutoAim {
        get { return this._doBasicActionAutoAim; }
    }

    public override Vector2 basicActionVector {
        get { return this._basicActionVector; }
    }

    public override bool doSpecialAction {
        get { return this._doSpecialAction; }
    }

    public override bool doSpecialActionAutoAim {
        get { return this._doSpecialActionAutoAim; }
    }

    public override Vector2 specialActionVector {
        get { return this._specialActionVector; }
    }

    public override bool doPowerupAction {
        get { return this._doPowerupAction; }
    }

    public override bool doPowerupActionAutoAim {
        get { return this._doPowerupActionAutoAim; }
    }

    public override int currentAbility {
        get { return this._currentAbility; }
    }

	/// <summary>
	/// Reads nine layout values: [0] canvas scale, [1..3] first ability center and size, [4..6]
	/// second ability center and size, [7] movement size, [8] aiming size. A handler must return at
	/// least nine values. Sizes are halved after scaling, so with scale 1.5 a size of 200 gives a
	/// radius of 150; the aiming radius uses 0.65 instead of 0.5. With no handler all nine are
	/// zero.
	/// </summary>
	protected void Awake() {
		float[] GUIInitializationValues;
		if (GetGUIInitializationValuesAction != null) 
			GUIInitializationValues = GetGUIInitializationValuesAction();
		else 
			GUIInitializationValues = new float[]{ 0,0,0,0,0,0,0,0,0 };

		_canvasScale = GUIInitializationValues[0];

		this._GUIability01Center = new Vector2(GUIInitializationValues[1], GUIInitializationValues[2]);
		this._GUIability01Radius = GUIInitializationValues[3] * _canvasScale / 2;

		this._GUIability02Center = new Vector2(GUIInitializationValues[4], GUIInitializationValues[5]);
		this._GUIability02Radius = GUIInitializationValues[6] * _canvasScale / 2;

		this._GUImovementRadius = GUIInitializationValues[7] * _canvasScale / 2;
		this._GUIaimingRadius = GUIInitializationValues[8] * _canvasScale * 0.65f;
	}

    public override void DoUpdate() {
        // Only the touch path is polled here.
        this.PoolInputTouch();
    }

	/// <summary>
	/// Copies the aim into the action vector of ability 0 or 1; for other ids only lastInputVector,
	/// kept as a unit direction, changes.
	/// </summary>
	protected virtual void AimActive(int currentAbility) {
		switch (currentAbility) {
		case 0:
			this._basicActionVector = this._aimingVector;
			break;

		case 1:
			this._specialActionVector = this._aimingVector;
			break;
		}
		this.lastInputVector = this._aimingVector.normalized;
	}

	/// <summary>
	/// Picks a direction for an ability released without aiming: the current movement if the stick
	/// is held, otherwise the last remembered input direction.
	/// </summary>
	protected virtual void AimNotActive(int currentAbility) {
		if (this._movementVector == Vector2.zero) {
			switch (currentAbility) {
			case 0:
				this._basicActionVector = this.lastInputVector;
				break;
			
			case 1:
				this._specialActionVector = this.lastInputVector;
				break;
			}
		} else {
			switch (currentAbility) {
			case 0:
				this._basicActionVector = this._movementVector;
				break;
			
			case 1:
				this._specialActionVector = this._movementVector;
				break;
			}
		}
	}

	/// <summary>
	/// Mouse and keyboard path. Each action flag stays set until reset, and its vector is taken
	/// only on the frame the button or key is released.
	/// </summary>
	protected virtual void PoolInputPC() {
		this._movementVector = Vector2.zero;
		this._aimingVector = Vector2.zero;
		
		this._isAimActive = true;

		this._movementVector.x = Input.GetAxis("Horizontal");
		this._movementVector.y = Input.GetAxis("Vertical");
		this._movementVector.Normalize();
		
		this._aimingVector = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - new Vector2(Screen.width / 2, Screen.height / 2);
		// The mouse offset from screen center is divided by the screen width and multiplied by 5,
		// so on a 1000 px wide screen a cursor 200 px right of center gives an x of 1.0.
		this._aimingVector = this._aimingVector / (float)Screen.width * 5;
		
		if (Input.GetMouseButtonDown(0)) {
			this._drawAimer = true;
		}

		if (!this._doBasicAction) {
			if (Input.GetMouseButtonDown(0)) {
				this._currentAbility = 0;
			}

			if (Input.GetMouseButtonUp(0)) {
				this._doBasicAction = true;
				this._drawAimer = false;
			}

			if (this._doBasicAction)
				this._basicActionVector = this._aimingVector;
		}
		
		if (!this._doSpecialAction) {
			if (Input.GetKeyDown(KeyCode.Alpha1)) {
				this._currentAbility = 1;
			}

			if (Input.GetKeyUp(KeyCode.Alpha1)) {
				this._doSpecialAction = true;
				this._drawAimer = false;
			}

			if (this._doSpecialAction)
				this._specialActionVector = this._aimingVector;
		}

		if (!this._doPowerupAction) {
			if (Input.GetKeyDown(KeyCode.Alpha2)) {
				this._currentAbility = 2;
			}
			
			if (Input.GetKeyUp(KeyCode.Alpha2)) {
				this._doPowerupAction = true;
				this._drawAimer = false;
			}
		}

		if (this._aimingVector != Vector2.zero) {
			this._isAiming = true;
			if (GetLocalFrameAction != null)
				lastAimFrame = GetLocalFrameAction();
		} else {
			this._isAiming = false;
		}	
	} // PoolInputPC
	
	protected virtual void PoolInputTouch() {
		this._movementVector = Vector2.zero;
		this._aimingVector = Vector2.zero;

		// Centers are fetched again on every poll and replace any position stored when a finger
		// was bound, so the offsets below are always measured from the GUI centers, or from the
		// origin when no handler is attached.
		if (GetGUIMovementCenterAction != null)
			movementFirstTouch.position = GetGUIMovementCenterAction();
		else
			movementFirstTouch.position = new Vector2(0f, 0f);

		if (GetGUIBasicCenterAction != null)
			basicAbilityFirstTouch.position = GetGUIBasicCenterAction();
		else
			basicAbilityFirstTouch.position = new Vector2(0f, 0f);

		if (GetGUISpecialCenterAction != null)
			specialAbilityFirstTouch.position = GetGUISpecialCenterAction();
		else
			specialAbilityFirstTouch.position = new Vector2(0f, 0f);


		// Fingers already bound are matched first, so a bound finger keeps its control even if it
		// slides into another zone.
		for (int i = 0; i < Input.touchCount; i++) {
			currentTouch = Input.GetTouch(i);

			// movement ability
			if (currentTouch.fingerId == movementFirstTouch.fingerId) {
				this._movementVector = currentTouch.position - movementFirstTouch.position;
				
				// Clamping to the radius and then dividing by it gives a magnitude from 0 to 1.
				this._movementVector = Vector2.ClampMagnitude(this._movementVector, this._GUImovementRadius);
				this._movementVector = this._movementVector / this._GUImovementRadius;
				
				// Dead zone: a squared magnitude under 0.1 is a length under about 0.32, so with a
				// radius of 100 a finger 20 px from center reads 0.2 and is ignored. Past the dead
				// zone the vector is made unit length, so speed does not grow with distance. A
				// blocked movement control still tracks its finger but reports zero.
				if (this._movementVector.SqrMagnitude() < 0.1f || this._blockedControls[0]) {
					this._movementVector = Vector2.zero;
				} else {
					this._movementVector.Normalize();

					this.lastInputVector = this._movementVector;
				}

				// The finger is released on Ended or Canceled, so the next touch with that id is
				// routed through zone detection again.
				if (currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled) {
					movementFirstTouch.position = Vector2.zero;
					movementFirstTouch.fingerId = -1;

					if (GUIUnfolowInputAction != null)
						GUIUnfolowInputAction(0);
				}

				if (GUIUpdateInputAction != null)
					GUIUpdateInputAction(0, currentTouch.position, false);
			} else if (currentTouch.fingerId == basicAbilityFirstTouch.fingerId && !_blockedControls[1]) {

				this._aimingVector = currentTouch.position - basicAbilityFirstTouch.position;
				this._aimingVector = Vector2.ClampMagnitude(this._aimingVector, this._GUIaimingRadius);
				this._aimingVector = this._aimingVector / this._GUIaimingRadius;

				// Release only happens on Ended; the direction then comes from AimNotActive, which
				// uses movement or the last input direction.
				if (currentTouch.phase == TouchPhase.Ended) {
					this._doBasicAction = true;
					AimNotActive(0);

					basicAbilityFirstTouch.position = Vector2.zero;
					basicAbilityFirstTouch.fingerId = -1;
				}
				this._isAimActive = false;
				this._drawAimer = false;
			} else if (currentTouch.fingerId == specialAbilityFirstTouch.fingerId && !_blockedControls[2]) {
				this._aimingVector = currentTouch.position - specialAbilityFirstTouch.position;
				this._aimingVector = Vector2.ClampMagnitude(this._aimingVector, this._GUIaimingRadius);
				this._aimingVector = this._aimingVector / this._GUIaimingRadius;

				if (currentTouch.phase == TouchPhase.Ended) {
					this._doSpecialAction = true;
					AimNotActive(1);

					specialAbilityFirstTouch.position = Vector2.zero;
					specialAbilityFirstTouch.fingerId = -1;
				}
				this._isAimActive = false;
				this._drawAimer = false;
			} else { // deciding in which zone do touch 
				Debug.Log(currentTouch.position.x + " - " + currentTouch.position.y);

				if (Vector2.Distance(currentTouch.position, _GUIability02Center) < _GUIability02Radius * 1.3f) {
					// Powerup fires only when the finger lifts inside the circle and that control
					// is not blocked; while the finger rests there, the current ability reads 2.
					if (currentTouch.phase == TouchPhase.Ended && !this._blockedControls[3]) {
						Debug.Log("use powerup");
						this._doPowerupAction = true;
					}
					this._currentAbility = 2;
					continue;
				} else if (currentTouch.position.x >= Screen.width / 2 && currentTouch.position.y > -2f * Screen.height / Screen.width * currentTouch.position.x + 2f * Screen.height) { // area diagonal
					specialAbilityFirstTouch.fingerId = currentTouch.fingerId;
					specialAbilityFirstTouch.position = currentTouch.position;

					lastAimFrame = GetLocalFrameAction();

					this._currentAbility = 1;
					continue;
				} else if (currentTouch.position.x < Screen.width / 2) { // area esquerda
					movementFirstTouch.fingerId = currentTouch.fingerId;
					movementFirstTouch.position = currentTouch.position;
					// Each new touch is assigned and the loop goes on, so the touches after it are
					// still read this poll.
					continue;
				} else if (currentTouch.position.x >= Screen.width / 2) { // area direita
					basicAbilityFirstTouch.fingerId = currentTouch.fingerId;
					basicAbilityFirstTouch.position = currentTouch.position;

					lastAimFrame = GetLocalFrameAction();

					this._currentAbility = 0;
					continue;
				}
			}
		}

		// Once aiming ends, isAiming stays true until aimingTimeFrames have passed since
		// lastAimFrame, which is stamped when an ability finger is bound; the aimer is hidden in
		// both else branches.
		if (this._aimingVector != Vector2.zero && this.isAimActive) {
			this._isAiming = true;
			this._drawAimer = true;
		} else {
			if (GetLocalFrameAction() - this.lastAimFrame > this.aimingTimeFrames) {
				this._isAiming = false;
				this._drawAimer = false;
			}else 
				this._drawAimer = false;
		}
	} // PoolInputTouch

    /// <summary>
    /// Clears only the requests that are pending, and each reset also returns the current ability
    /// to 0.
    /// </summary>
    public override void DoResetPlayerInput() {
        if (this.doBasicAction) {
            this.ResetBasicAbilityAction();
        }

        if (this.doSpecialAction) {
            this.ResetSpecialAbilityAction();
        }

        if (this.doPowerupAction) {
            this.ResetPowerupAction();
        }
    }

    public void ResetBasicAbilityAction() {
        this._doBasicAction = false;
        this._basicActionVector = Vector2.zero;
        this._currentAbility = 0;
    }

    public void ResetSpecialAbilityAction() {
        this._doSpecialAction = false;
        this._specialActionVector = Vector2.zero;
        this._currentAbility = 0;
    }

    public void ResetPowerupAction() {
        this._doPowerupAction = false;
        this._currentAbility = 0;
    }
	
	/// <summary>
	/// Index order is movement, basic, special, powerup, as read by PoolInputTouch.
	/// </summary>
	public void BlockControls(bool mov, bool basic, bool special, bool powerup) {
		this._blockedControls[0] = mov;
		this._blockedControls[1] = basic;
		this._blockedControls[2] = special;
		this._blockedControls[3] = powerup;
	}

	/// <summary>
	/// Unbinds the basic ability finger, so a finger still held is zoned again on the next poll,
	/// and sends unfollow for control ids 1 to 3; id 0 is the movement control.
	/// </summary>
	public void ResetBasicAbilityControls() {
		_isAimActive = false;
		_drawAimer = false;
		
		basicAbilityFirstTouch.position = Vector2.zero;
		basicAbilityFirstTouch.fingerId = -1;

		if (GUIUnfolowInputAction != null) {
			GUIUnfolowInputAction(1);
			GUIUnfolowInputAction(2);
			GUIUnfolowInputAction(3);
		}
	}
	
	/// <summary>
	/// Same as the basic version, but frees the special ability finger.
	/// </summary>
	public void ResetSpecialAbilityControls() {
		_isAimActive = false;
		_drawAimer = false;

		specialAbilityFirstTouch.position = Vector2.zero;
		specialAbilityFirstTouch.fingerId = -1;

		if (GUIUnfolowInputAction != null) {
			GUIUnfolowInputAction(1);
			GUIUnfolowInputAction(2);
			GUIUnfolowInputAction(3);
		}
	}

	// Delegates
	public delegate void GUIFolowInputDelegate(int inputId, int controlId);
	public delegate void GUIUnfolowInputDelegate(int inputId);
	public delegate void GUIUpdateInputDelegate(int controlId, Vector2 position, bool snap);
	public delegate Vector2 GetGUIBasicCenterDelegate();
	public delegate float[] GetGUIInitializationValuesDelegate();
	public delegate Vector2 GetGUIMovementCenterDelegate();
	public delegate Vector2 GetGUISpecialCenterDelegate();
	public delegate int GetLocalFrameDelegate();
}
