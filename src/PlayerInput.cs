/*
 * Reads one frame of player input, mostly from touch, and exposes it as movement, aim and action
 * flags for the rest of the game. Static events connect it to outside code: it pulls the frame
 * counter, GUI sizes and button centers through them, and it pushes follow, unfollow and position
 * updates for on-screen controls back out. Awake must run first, because it sets the radii that
 * every touch offset is divided by. DoUpdate then polls touches each frame. Action flags stay set
 * until the matching Reset method clears them, so whoever reads an action is expected to call
 * DoResetPlayerInput afterwards.
 */
using UnityEngine;

public class PlayerInput : IPlayerInput
{
    public delegate int GetLocalFrameDelegate();
    public static event GetLocalFrameDelegate GetLocalFrameAction;

    public delegate float[] GetGUIInitializationValuesDelegate();
    public static event GetGUIInitializationValuesDelegate GetGUIInitializationValuesAction;

    public delegate Vector2 GetGUIMovementCenterDelegate();
    public static event GetGUIMovementCenterDelegate GetGUIMovementCenterAction;

    public delegate Vector2 GetGUIBasicCenterDelegate();
    public static event GetGUIBasicCenterDelegate GetGUIBasicCenterAction;

    public delegate Vector2 GetGUISpecialCenterDelegate();
    public static event GetGUISpecialCenterDelegate GetGUISpecialCenterAction;

    public delegate void GUIFolowInputDelegate(int inputId, int controlId);
    public static event GUIFolowInputDelegate GUIFolowInputAction;

    public delegate void GUIUnfolowInputDelegate(int inputId);
    public static event GUIUnfolowInputDelegate GUIUnfolowInputAction;

    public delegate void GUIUpdateInputDelegate(int controlId, Vector2 position, bool snap);
    public static event GUIUpdateInputDelegate GUIUpdateInputAction;

    /// <summary>
    /// Converts aimingTime from seconds to physics frames, truncating toward zero. For example, 1
    /// second at a fixedDeltaTime of 0.02 gives 50 frames.
    /// </summary>
    public float aimingTimeFrames
    {
        get{ return (int)(aimingTime/Time.fixedDeltaTime);}
    }

    protected Vector2 _GUIability01Center;
    protected Vector2 _GUIability02Center;
    protected Vector2 _GUImovementCenter;
    protected Vector2 _GUIaimingCenter;

    /// <summary>
    /// Each radius is in the same pixel space as touch positions because it is scaled by
    /// _canvasScale in Awake. Offsets are clamped to these radii and divided by them, so the
    /// resulting vectors have a magnitude from 0 to 1.
    /// </summary>
    protected float _GUIability01Radius;
    protected float _GUIability02Radius;
    protected float _GUImovementRadius;
    protected float _GUIaimingRadius;
    protected float _canvasScale;


    public override Vector2 movementVector{get{return _movementVector;}}
    public override Vector2 aimingVector{get{return _aimingVector;}}
    public override bool isAiming{get{return _isAiming;}}    

    public override bool drawAimer{get{return _drawAimer;}}
    public override bool isAimActive{get{return _isAimActive;}}    

    public override bool doBasicAction{get{return _doBasicAction;}}
    public override bool doBasicActionAutoAim{get{return _doBasicActionAutoAim;}}

    public override UnityEngine.Vector2 basicActionVector{get{return _basicActionVector;}}    

    public override bool doSpecialAction{get{return _doSpecialAction;}}
    public override bool doSpecialActionAutoAim{get{return _doSpecialActionAutoAim;}}
    public override UnityEngine.Vector2 specialActionVector{get{return _specialActionVector;}}    

    public override bool doPowerupAction{get{return _doPowerupAction;}}
    public override bool doPowerupActionAutoAim{get{return _doPowerupActionAutoAim;}}
    public override int currentAbility{get{return _currentAbility;}}


    protected Vector2 _movementVector;
    protected Vector2 _aimingVector;

    protected bool _isAiming=false;

    protected bool _drawAimer=false;
    protected bool _isAimActive=false;

    protected bool _doBasicAction=false;
    protected bool _doBasicActionAutoAim = false;
    protected Vector2 _basicActionVector;

    protected bool _doSpecialAction=false;
    protected bool _doSpecialActionAutoAim = false;
    protected Vector2 _specialActionVector;

    protected bool _doPowerupAction=false;
    protected bool _doPowerupActionAutoAim = false;

    protected int _currentAbility = 0;

    /// <summary>
    /// Indexed 0 movement, 1 basic ability, 2 special ability, 3 powerup, in the order
    /// BlockControls writes them; true means blocked.
    /// </summary>
    protected bool[] _blockedControls = new bool[4];

    /// <summary>
    /// A fingerId of -1 marks a tracking slot as free, so no real touch matches it until a new
    /// touch claims the slot.
    /// </summary>
    protected class MyTouch
    {
        public Vector2 position;
        public int    fingerId;

        public MyTouch()
        {
            position=Vector2.zero;
            fingerId=-1;
        }
    }

    /// <summary>
    /// One slot per on-screen control. A touch keeps driving the control it first landed on until
    /// it ends, wherever it moves afterwards.
    /// </summary>
    protected MyTouch movementFirstTouch=new MyTouch();
    protected MyTouch basicAbilityFirstTouch=new MyTouch();
    protected MyTouch specialAbilityFirstTouch=new MyTouch();
    

    protected Touch currentTouch;
    /// <summary>
    /// The last non-zero movement or aim direction, kept so that an auto-aimed action with no
    /// current movement still fires in a sensible direction.
    /// </summary>
    protected Vector2 lastInputVector;

    /// <summary>
    /// The frame on which the current basic or special press began. It is compared with the frame
    /// counter to decide when to activate aim and when to end the aiming state.
    /// </summary>
    protected int lastAimFrame;
    public float aimingTime = 1;

    //Control Types
    private ControlsType controlsSetting;
    private enum ControlsType
    {
        AutoAim = 0,
        MovementAim = 1,
        MovementAim2 = 2
    }


	/// <summary>
	/// Restores the saved control scheme. With no saved data, or with a value other than 0 to 2,
	/// the field keeps its current value, which starts as AutoAim.
	/// </summary>
	void Start () 
	{
        if (FurFight.Framework.Helpers.SaverAndLoader.HasData("controlsSettings"))
        {
            switch (FurFight.Framework.Helpers.SaverAndLoader.Load("controlsSettings", 0))
            {
                case 0:
                    controlsSetting = ControlsType.AutoAim;
                    break;
                case 1:
                    controlsSetting = ControlsType.MovementAim;
                    break;
                case 2:
                    controlsSetting = ControlsType.MovementAim2;
                    break;
            }
        }
		
	}
    /// <summary>
    /// Expects at least 13 values: canvas scale, then center x, center y and size for ability 1,
    /// ability 2, movement and aiming, in that order. Without a handler, every value is zero, which
    /// makes all radii zero.
    /// </summary>
    protected void Awake()
    {        
        float[] values = new float[13];
        if (GetGUIInitializationValuesAction != null)
        {
            values = GetGUIInitializationValuesAction();
        }
        else
            values = new float[13];      

        _canvasScale = values[0];

        _GUIability01Center = new Vector2(values[1], values[2]);
        _GUIability01Radius = values[3]*_canvasScale/2;

        _GUIability02Center = new Vector2(values[4], values[5]);
        _GUIability02Radius = values[6]*_canvasScale/2;

        _GUImovementCenter = new Vector2(values[7], values[8]);
        _GUImovementRadius = values[9]*_canvasScale/2;        

        _GUIaimingCenter = new Vector2(values[10], values[11]);
        // Aiming uses 0.65 of the scaled size instead of half, so a full aim deflection needs a
        // longer drag than a full movement deflection.
        _GUIaimingRadius = values[12] * _canvasScale * .65f;

    }

    public override void DoUpdate()
    {
        PoolInputTouch();
    }

    /// <summary>
    /// Used when the player aimed on purpose. Under either movement-aim scheme, the movement stick
    /// direction replaces the drag direction. lastInputVector is normalized, so a later auto-aimed
    /// action gets a unit direction.
    /// </summary>
    protected virtual void AimActive(int currentAbility)
    {
        if (controlsSetting != ControlsType.AutoAim)
        {
            _aimingVector = _movementVector;
        }

        switch (currentAbility)
        {
            case 0:
                _basicActionVector = _aimingVector;
                break;
            case 1:
                _specialActionVector = _aimingVector;
                break;
            default:
                break;
        }

        lastInputVector = _aimingVector.normalized;
    }

    /// <summary>
    /// Used for a quick tap. The action points along the current movement; if the player is
    /// standing still, it falls back to the last stored direction.
    /// </summary>
    protected virtual void AimNotActive(int currentAbility)
    {
        if (_movementVector == Vector2.zero)
        {
            switch (currentAbility)
            {
                case 0:
                    _basicActionVector = lastInputVector;
                    break;
                case 1:
                    _specialActionVector = lastInputVector;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (currentAbility)
            {
                case 0:
                    _basicActionVector = _movementVector;
                    break;
                case 1:
                    _specialActionVector = _movementVector;
                    break;
                default:
                    break;
            }
        }
    }

	/// <summary>
	/// Mouse and keyboard path. Actions fire on button or key release and latch: a flag is only set
	/// while it is not already pending, and it stays true until its Reset method runs.
	/// </summary>
	protected virtual void PoolInputPC()
    {
        
        
        _movementVector = Vector2.zero;
        _aimingVector = Vector2.zero;

        _isAimActive = true;

        _movementVector.x = Input.GetAxis("Horizontal");
        _movementVector.y = Input.GetAxis("Vertical");

        _movementVector.Normalize();

        // Aim is the mouse offset from the screen center divided by the screen width and
        // multiplied by 5. On a 1920-pixel-wide screen, a cursor at the right edge gives 960 /
        // 1920 * 5 = 2.5.
        _aimingVector = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - new Vector2(Screen.width / 2, Screen.height / 2);
        _aimingVector = _aimingVector/(float)Screen.width*5;
        

        if(Input.GetMouseButtonDown(0))
        {
            _drawAimer = true;
        }

        if(!_doBasicAction)
        {
            if(Input.GetMouseButtonDown(0))
            {
                _currentAbility = 0;                
            }
                
            if(Input.GetMouseButtonUp(0))
            {
                _doBasicAction = true;
                _drawAimer = false;
            }

            if(_doBasicAction)
            {
                _basicActionVector = _aimingVector;
            }
        }

        if(!_doSpecialAction)
        {
            if(Input.GetKeyDown(KeyCode.Alpha1))
            {
                _currentAbility = 1;
            }

            if(Input.GetKeyUp(KeyCode.Alpha1))
            {
                _doSpecialAction = true;
                _drawAimer = false;
            }

            if(_doSpecialAction)
            {
                _specialActionVector = _aimingVector;
            }
        }

        if(!_doPowerupAction)
        {
            if(Input.GetKeyDown(KeyCode.Alpha2))
            {
                _currentAbility = 2;
            }
            if(Input.GetKeyUp(KeyCode.Alpha2))
            {
                _doPowerupAction = true;
                _drawAimer = false;                
            }
        }

        // Any cursor position other than the exact screen center counts as aiming, and it
        // refreshes lastAimFrame when a frame counter is available.
        if(_aimingVector != Vector2.zero)
        {
            _isAiming = true;
            if (GetLocalFrameAction != null)
                lastAimFrame = GetLocalFrameAction();
        }
        else
        {
            _isAiming = false;
        }
    }

    /// <summary>
    /// Touch path. Both vectors start at zero each frame, so they hold only what this frame's
    /// touches produce. Tracked fingers are handled first; any other touch is sorted by screen
    /// region into powerup, special, movement or basic.
    /// </summary>
    protected virtual void PoolInputTouch()
    {   
        
        _movementVector = Vector2.zero;
        _aimingVector = Vector2.zero;  


        // With no movement-center handler, the movement origin is reset to (0,0) every frame, so
        // the drag is measured from the screen corner instead of _GUImovementCenter.
        if (GetGUIMovementCenterAction == null)
            movementFirstTouch.position = new Vector2(0, 0);

        
        // Ability origins are refreshed every frame from the GUI. Aim is therefore measured from
        // the button's current center, not from the point where the finger first landed.
        if (GetGUIBasicCenterAction != null)
        {
            basicAbilityFirstTouch.position = GetGUIBasicCenterAction();
        }
        else
            basicAbilityFirstTouch.position = new Vector2(0, 0);

        
        if (GetGUISpecialCenterAction != null)
        {
            specialAbilityFirstTouch.position = GetGUISpecialCenterAction();
        }
        else
            specialAbilityFirstTouch.position = new Vector2(0, 0);
           
        
        for(int i = 0; i < Input.touchCount; i++)
        {
            currentTouch=Input.GetTouch(i);
            
            // Movement example with a radius of 100: an offset of (30,40) becomes (0.3,0.4). Its
            // squared length is 0.25, which passes the 0.05 dead zone, so it is normalized to
            // (0.6,0.8). Movement is therefore either zero or full speed.
            if(currentTouch.fingerId == movementFirstTouch.fingerId)
            {
                _movementVector = currentTouch.position - movementFirstTouch.position;
                _movementVector = Vector2.ClampMagnitude(_movementVector, _GUImovementRadius);
                _movementVector = _movementVector/_GUImovementRadius;              

                if(_movementVector.SqrMagnitude() < .05f || _blockedControls[0] == true)
                {
                    _movementVector = Vector2.zero;
                }
                else
                {
                    _movementVector.Normalize();
					lastInputVector = _movementVector; 
                }
                
                // Only this branch frees its slot on Canceled as well as Ended; the ability
                // branches react to Ended alone.
                if(currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled)
                {
                    movementFirstTouch.position = Vector2.zero;
                    movementFirstTouch.fingerId=-1;
                }
            }
            else if(currentTouch.fingerId == basicAbilityFirstTouch.fingerId && _blockedControls[1] == false)
            {
                // While basic is blocked, this finger fails the match and falls through to the
                // new-touch branch, where it can claim a slot again.
                _aimingVector = currentTouch.position - basicAbilityFirstTouch.position;                
                _aimingVector = Vector2.ClampMagnitude(_aimingVector, _GUIaimingRadius);
                _aimingVector = _aimingVector / _GUIaimingRadius;

                
                // Lifting the finger fires the basic action. Whether it is manually aimed or
                // auto-aimed depends on whether aim became active during the hold.
                if(currentTouch.phase == TouchPhase.Ended)
                {
                    Debug.Log("trigger basic attack");
                    _doBasicAction = true;
                    
                    if (_isAimActive)
                    {
                        _doBasicActionAutoAim = false;
                        AimActive(0);
                    }
                    else
                    {
                        _doBasicActionAutoAim = true;
                        AimNotActive(0);
                    }
                    

                    _isAimActive = false;                   

                    _drawAimer = false;

                    basicAbilityFirstTouch.position = Vector2.zero;
                    basicAbilityFirstTouch.fingerId=-1;
                    
                    // All three GUI inputs are released whichever ability ended.
                    if(GUIUnfolowInputAction!=null)
                    {
                        GUIUnfolowInputAction(1);
                        GUIUnfolowInputAction(2);
                        GUIUnfolowInputAction(3);
                    }
                }
                else
                {
					// Aim turns active once the drag passes a squared length of 0.5, about 0.71 of
					// the aiming radius. Once set, it stays on until release.
					if(_aimingVector.SqrMagnitude()>.5f)
                    {
						_isAimActive=true;
					}
					// Holding for more than 10 frames after the press also activates aim, even
					// with a short drag.
					if(GetLocalFrameAction()-lastAimFrame > 10)
					{
						_isAimActive=true;
					}                      
					
                }

                if (GUIUpdateInputAction != null)
                {
                    GUIUpdateInputAction(1, currentTouch.position, false);
                }
            }
            else if(currentTouch.fingerId == specialAbilityFirstTouch.fingerId && _blockedControls[2] == false)
            {
                _aimingVector = currentTouch.position - specialAbilityFirstTouch.position;
                _aimingVector = Vector2.ClampMagnitude(_aimingVector, _GUIaimingRadius);
                _aimingVector = _aimingVector / _GUIaimingRadius;
                
                if(currentTouch.phase == TouchPhase.Ended)
                {
                    Debug.Log("trigger special attack");
                    _doSpecialAction = true;
                    
                    if (_isAimActive)
                    {
                        _doSpecialActionAutoAim = false;
                        AimActive(1);
                    }
                    else
                    {
                        _doSpecialActionAutoAim = true;
                        AimNotActive(1);
                    }
                    _isAimActive = false;

                    _drawAimer=false;

                    specialAbilityFirstTouch.position=Vector2.zero;
                    specialAbilityFirstTouch.fingerId=-1;

                    if (GUIUnfolowInputAction != null)
                    {
                        GUIUnfolowInputAction(1);
                        GUIUnfolowInputAction(2);
                        GUIUnfolowInputAction(3);
                    }
                }
                else
                {
					if(_aimingVector.SqrMagnitude()>.5f)
                    {
						_isAimActive=true;
					}
					if(GetLocalFrameAction()-lastAimFrame>10)
					{
						_isAimActive=true;
					}
                }

                if (GUIUpdateInputAction != null)
                {
                    GUIUpdateInputAction(2, currentTouch.position, false);
                }
            }
            else
            {
                // The powerup button accepts touches up to 1.3 times its radius from its center.
                // The touch is not tracked, so it only fires if it ends inside that area. It
                // selects ability 2 even while the powerup is blocked.
                if(Vector2.Distance(currentTouch.position, _GUIability02Center) < _GUIability02Radius * 1.3f)
                {
                    if(currentTouch.phase == TouchPhase.Ended && _blockedControls[3] == false)
                    {
                        _doPowerupAction=true;					
					}

                    _currentAbility = 2;
                    // Each new-touch branch goes on to the next touch, so the touches after it are
                    // still read this frame.
                    continue;
                }
                //right side of the screen
                else if(currentTouch.position.x >= Screen.width/2 && currentTouch.position.y > -2f * Screen.height / Screen.width * currentTouch.position.x + 2f * Screen.height)
                {
                    // This branch matches right-half touches above the line from (W/2, H) to (W,
                    // 0), which is the upper-right triangle. For a 1920 by 1080 screen, a touch at
                    // (1800,600) must have y above 135, so it lands here. A touch at (1100,300)
                    // must have y above 922.5, so it falls to basic.
                    specialAbilityFirstTouch.fingerId = currentTouch.fingerId;
                    specialAbilityFirstTouch.position = currentTouch.position;
                    lastAimFrame = GetLocalFrameAction();
                    _currentAbility = 1;

                    if (GUIUpdateInputAction != null)
                    {
                        GUIUpdateInputAction(2, currentTouch.position, true);
                    }

                    if (GUIFolowInputAction != null)
                    {
                        GUIFolowInputAction(2, 2);
                    }
                    continue;
                }
                //left side of the screen
                else if(currentTouch.position.x < Screen.width/2)
                {
                    // The movement origin is the fixed stick center, not the touch point, so the
                    // first frame already measures from the stick.
                    movementFirstTouch.fingerId = currentTouch.fingerId;
                    movementFirstTouch.position = _GUImovementCenter;
                    continue;
                }
                //right side of the screen
                else if(currentTouch.position.x >= Screen.width/2)
                {
                    // Every other right-half touch starts a basic press, anchored where the finger
                    // landed and restarting the aim timer.
                    basicAbilityFirstTouch.fingerId = currentTouch.fingerId;
                    basicAbilityFirstTouch.position = currentTouch.position;
                    lastAimFrame = GetLocalFrameAction();
                    _currentAbility = 0;
                    
                    
                    if (GUIUpdateInputAction != null)
                    {
                        GUIUpdateInputAction(1, currentTouch.position, true);
                    }
                    
                    if (GUIFolowInputAction != null)
                    {
                        GUIFolowInputAction(1, 1);
                    }
                    continue;
                }
            }        
        }
               
        
        //if there is aim and change state
        if(_aimingVector != Vector2.zero && isAimActive)
        {
            // The aimer shows only while there is an aim vector and aim is active.
            _isAiming = true;
            _drawAimer = true;
        }
        else if (GetLocalFrameAction() - lastAimFrame > aimingTimeFrames)
        {
            // Otherwise aiming ends once more than aimingTimeFrames have passed since the press
            // began. Until then, _isAiming keeps its value with the aimer hidden.
            _isAiming = false;
            _drawAimer = false;
        }
        else
        {
            _drawAimer = false;
        }
    }

    /// <summary>
    /// Clears only the actions that are pending. Each Reset call also sets _currentAbility back to
    /// 0.
    /// </summary>
    public override void DoResetPlayerInput()
    {
        if(doBasicAction)
        {
            ResetBasicAbilityAction();
        }
        if(doSpecialAction)
        {
            ResetSpecialAbilityAction();
        }
        if(doPowerupAction)
        {
            ResetPowerupAction();
        }
    }

    public void ResetBasicAbilityAction()
    {
        _doBasicAction = false;
        _basicActionVector = Vector2.zero;
        _currentAbility = 0;
    }

    public void ResetSpecialAbilityAction()
    {
        _doSpecialAction = false;
        _specialActionVector = Vector2.zero;
        _currentAbility = 0;
    }

    public void ResetPowerupAction()
    {
        _doPowerupAction = false;
        _currentAbility = 0;
    }

    //false unblocked  true blocked
    public void BlockControls(bool mov, bool basic, bool special = true, bool powerup = false)
    {
        // The special parameter defaults to true, so leaving it out blocks the special ability.
        _blockedControls[0] = mov;
        _blockedControls[1] = basic;
        _blockedControls[2] = special;
        _blockedControls[3] = powerup;
    }

    /// <summary>
    /// Drops the basic finger without firing an action. That finger is no longer matched, so if it
    /// is still down on the next poll it is treated as a new touch.
    /// </summary>
    public void ResetBasicAbilityControls()
    {
        _isAimActive = false;
        _drawAimer = false;

        basicAbilityFirstTouch.position = Vector2.zero;
        basicAbilityFirstTouch.fingerId = -1;

        if (GUIUnfolowInputAction != null)
        {
            GUIUnfolowInputAction(1);
            GUIUnfolowInputAction(2);
            GUIUnfolowInputAction(3);
        }
    }
    
    /// <summary>
    /// Special-ability counterpart of ResetBasicAbilityControls. It frees the special slot without
    /// firing and releases all three GUI inputs.
    /// </summary>
    public void ResetSpecialAbilityControls()
    {
        _isAimActive = false;
        _drawAimer = false;

        specialAbilityFirstTouch.position = Vector2.zero;
        specialAbilityFirstTouch.fingerId = -1;
        
        if (GUIUnfolowInputAction != null)
        {
            GUIUnfolowInputAction(1);
            GUIUnfolowInputAction(2);
            GUIUnfolowInputAction(3);
        }
    }
}
