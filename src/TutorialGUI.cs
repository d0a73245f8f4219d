/*
 * Runs the on-screen controls and the step-by-step panels of a tutorial scene. Awake finds four
 * controls under the canvas (movement, aiming, Ability01, Ability02) and stores them in a
 * four-slot GUIControl array. OnEnable hooks the class into PlayerInput, PlayerAbilities and
 * PlayerMovement actions, which push touch positions, follow requests and cooldowns in and pull
 * control centers and layout values out. Each LateUpdate moves every control toward its target,
 * which is either its default spot or a point trailing the input it follows, and it paints the
 * cooldown fill. SetGUIState records the state and starts the coroutine named after it plus
 * "Panel"; that coroutine shows its panel, loops until the state changes, then tears the panel
 * down and locks or unlocks controls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using FurFight.Framework.Constans;
using FurFight.Framework.Helpers;
using FurFight.Framework.Server.Helpers;
public class TutorialGUI : MonoBehaviour, IGameGUI 
{
    /// <summary>
    /// Each member name plus "Panel" must match a coroutine method, because SetGUIState starts the
    /// coroutine by string; renaming one side without the other leaves that step with no coroutine
    /// to run.
    /// </summary>
    public enum GUIState { Start, Movement , BasicAbility, SecondCheckpoint, SpecialAbility, PowerupPickup, Powerup, ThirdCheckpoint, SlowLoris, End, Everyplay}
    /// <summary>
    /// Parallel to abilityIds: GetSprite returns abilitySprites[i] for the i where abilityIds[i]
    /// matches, so both arrays must be kept in the same order and abilitySprites must be at least
    /// as long.
    /// </summary>
    [SerializeField] public Sprite[] abilitySprites;
    [SerializeField] public short[] abilityIds;
    [SerializeField] public Sprite[] lobbyClassSprites;

	//Global Values
    static TutorialGUI _instance;
	/// <summary>
	/// A struct, so _GUIControls holds copies: the named fields (_movementControl and the rest) are
	/// separate values filled in Awake, and writes to folowId, targetPos or cooldown through the
	/// array never reach them. Only the RectTransform references are shared between the copies,
	/// which is all the getGUI*Data methods read.
	/// </summary>
	struct GUIControl {
        /// <summary>
        /// Set to the control's own array index by ResetDefaults.
        /// </summary>
        public int positionId;
        /// <summary>
        /// Index into inputs and inputSnaps of the input this control trails, or -1 when it trails
        /// nothing; -1 makes LateUpdate pull the control back to defaultPosition.
        /// </summary>
        public int folowId;
        public RectTransform GUIContainer;
        public RectTransform GUIArrow;
        public RectTransform GUIStick;
        /// <summary>
        /// Written into the fill amount of the stick's Image each LateUpdate; ResetDefaults and
        /// ResetDefault set it to 1.
        /// </summary>
        public float cooldown;
        /// <summary>
        /// Point the container eases toward, in the same centered 1920x1080 space that UpdateInput
        /// produces.
        /// </summary>
        public Vector2 targetPos;
        /// <summary>
        /// Read from the container's anchoredPosition in Awake; it is the resting spot whenever
        /// folowId is -1.
        /// </summary>
        public Vector2 defaultPosition;
        /// <summary>
        /// Stick size captured in Awake; UpdateArrowDirection restores the stick to it and scales
        /// the arrow offset from its width.
        /// </summary>
        public Vector2 defaultStickSize;
    }
    /// <summary>
    /// Leash length in reference units: a followed input may move this far from targetPos before
    /// the target is dragged after it.
    /// </summary>
    [SerializeField] public float _folowDistance = 50;
    /// <summary>
    /// Fraction of the remaining gap closed per LateUpdate by Vector2.Lerp; 0.5 halves the distance
    /// every frame, so the speed depends on frame rate.
    /// </summary>
    [SerializeField] public float _folowSpeed = 0.5f;

    //GUI internal variables
    Canvas _gameCanvas;
    Canvas _lobbyCanvas;
    Canvas _scoreCanvas;
    RectTransform _startPanel;
    RectTransform _movementPanel;
    RectTransform _basicAbilityPanel;
    RectTransform _secondCheckpointPanel;
    RectTransform _specialAbilityPanel;
    RectTransform _powerupPanel;
    RectTransform _powerupPickupPanel;
    RectTransform _thirdCheckpointPanel;
    RectTransform _slowLorisPanel;
    RectTransform _endPanel;
    RectTransform _everyplayPanel;
    RectTransform _pointer;
    RectTransform _pointerBasicAttack;
    RectTransform _pointerSpecialAttack;
    RectTransform _pointerPowerup;
    Animator _pointerAnimator;
    Animator _pointerBasicAttackAnimator;
    Animator _pointerSpecialAttackAnimator;
    Animator _pointerPowerupAnimator;
    Animator _movementAnimator;
    Animator _basicabilityAnimator;
    Animator _specialabilityAnimator;
    /// <summary>
    /// Index order is fixed by Awake: 0 movement, 1 aiming, 2 Ability01, 3 Ability02. Every
    /// controlId argument indexes this array.
    /// </summary>
    GUIControl[] _GUIControls;
    GUIControl _movementControl;
    GUIControl _aimingControl;
    GUIControl _ability01Control;
    GUIControl _ability02Control;

    //lockpanels
    GameObject _movementControlLocked;
    GameObject _aimingControlLocked;
    GameObject _ability01ControllLocked;

    //timer
    Text _timeText;

    //network
    Text _pingText;

    //fps
    Text _fpsText;

    //quit
    Transform _quitPanel;

    //input
    Vector2[] inputs;
	/// <summary>
	/// One-shot flags: when set for a followed input, LateUpdate jumps the control straight to its
	/// target once and clears the flag.
	/// </summary>
	bool[] inputSnaps;

	//defaults
	Vector2[] defaultPositions;
	float[] defaultScales;
	int activeAimControlId;

    //tutorial
    Vector3 pointerDefaultPosition;
    /// <summary>
    /// Every panel coroutine polls this, and changing it ends the wait loop of the coroutine for
    /// the previous state.
    /// </summary>
    public GUIState currentGUIState;
    public bool specialAbilitySelected ;
	public bool powerupPickedup;
	public bool powerupSelected;
    /// <summary>
    /// These flags are checked by the pointer coroutines on each fixed step; clearing one ends that
    /// loop and hides _pointer.
    /// </summary>
    public bool powerupPointerActive ;
    public bool movementPanelPointerActive = true;
    public bool basicAbilityPointerActive = true;
    public bool specialAbilityPointerActive = true;
    public bool specialAbilityPointerActive2 = true;
    

    //IGUI _instance
    public static TutorialGUI instance
    {
        // FindObjectOfType searches the scene, so the result is cached; if none exists it returns
        // null and the search repeats on the next call.
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(TutorialGUI)) as TutorialGUI;
            return _instance;
        }
    }

    //Helper Methods
    public Sprite GetSprite(short abilityId){
        // Linear search. When no id matches, sprite 0 is the fallback, e.g. id 7 with abilityIds
        // {3, 5} returns abilitySprites[0].
        for(int i = 0; i < abilityIds.Length;i++){
            if(abilityId == abilityIds[i]){
                return abilitySprites[i];
            }
        }
                return abilitySprites[0];
    }

    //Events
    void OnEnable()
    {
        // The actions are static, so each += here is paired with a matching -= in OnDisable; an
        // unpaired handler would keep calling into a disabled or destroyed instance.
        PlayerInput.GetGUIInitializationValuesAction += GetGUIInitializationValues;
        PlayerAbilities.UpdateCooldownAction += UpdateCooldown;
        PlayerAbilities.ShowPowerupSpriteAction += ShowAbility02Sprite;
        PlayerAbilities.HidePowerupSpriteAction += HideAbility02Sprite;
        PlayerMovement.UpdatePlayerDirectionAction += OnUpdatePlayerDirection;
        PlayerInput.GetGUIMovementCenterAction += getMovGUICenter;
        PlayerInput.GetGUIBasicCenterAction += getBasicGUICenter;
        PlayerInput.GetGUISpecialCenterAction += getSpecialGUICenter;
        PlayerInput.GUIFolowInputAction += FolowInput;
        PlayerInput.GUIUnfolowInputAction += UnfolowInput;
        PlayerInput.GUIUpdateInputAction += UpdateInput;
    }

    void OnDisable()
    {
        PlayerInput.GetGUIInitializationValuesAction -= GetGUIInitializationValues;
        PlayerAbilities.UpdateCooldownAction -= UpdateCooldown;
        PlayerAbilities.ShowPowerupSpriteAction -= ShowAbility02Sprite;
        PlayerAbilities.HidePowerupSpriteAction -= HideAbility02Sprite;
        PlayerMovement.UpdatePlayerDirectionAction -= OnUpdatePlayerDirection;
        PlayerInput.GetGUIMovementCenterAction -= getMovGUICenter;
        PlayerInput.GetGUIBasicCenterAction -= getBasicGUICenter;
        PlayerInput.GetGUISpecialCenterAction -= getSpecialGUICenter;
        PlayerInput.GUIFolowInputAction -= FolowInput;
        PlayerInput.GUIUnfolowInputAction -= UnfolowInput;
        PlayerInput.GUIUpdateInputAction -= UpdateInput;
    }

    //IGUI Methods
    void Awake(){
        // The rest of the class uses these references, so Awake has to finish before Start and
        // LateUpdate. Each transform.Find path must match the hierarchy, because a missing child
        // returns null and the GetComponent call on it throws.
        _gameCanvas = transform.Find("Canvas").GetComponent<Canvas>();
        // Four slots; LateUpdate and ResetDefaults loop over all of them.
        _GUIControls = new GUIControl[4];
        
        _movementControl = new GUIControl ();
        _movementControl.GUIContainer = transform.Find("Canvas/Controls/Movement").GetComponent<RectTransform>();
        _movementControl.GUIStick = transform.Find("Canvas/Controls/Movement/Stick").GetComponent<RectTransform>();
        _movementControl.defaultPosition = _movementControl.GUIContainer.anchoredPosition;
        _movementControl.defaultStickSize = _movementControl.GUIStick.rect.size;
        // Stores a copy, so from here on the array element is the live state of this control.
        _GUIControls[0] = _movementControl;
        
        _aimingControl = new GUIControl ();
        _aimingControl.GUIContainer = transform.Find("Canvas/Controls/Aiming").GetComponent<RectTransform>();
        _aimingControl.GUIStick = transform.Find("Canvas/Controls/Aiming/Stick").GetComponent<RectTransform>();
        // Only aiming and Ability01 get a GUIArrow; movement and Ability02 leave it null, so
        // UpdateArrowDirection works only for controlIds 1 and 2.
        _aimingControl.GUIArrow = transform.Find("Canvas/Controls/Aiming/DirectionArrow").GetComponent<RectTransform>();
        _aimingControl.defaultPosition = _aimingControl.GUIContainer.anchoredPosition;
        _aimingControl.defaultStickSize = _aimingControl.GUIStick.rect.size;
        _GUIControls[1] = _aimingControl;
        
        _ability01Control = new GUIControl ();
        _ability01Control.GUIContainer = transform.Find("Canvas/Controls/Ability01").GetComponent<RectTransform>();
        _ability01Control.GUIStick = transform.Find("Canvas/Controls/Ability01/Stick").GetComponent<RectTransform>();
        _ability01Control.GUIArrow = transform.Find("Canvas/Controls/Ability01/DirectionArrow").GetComponent<RectTransform>();
        _ability01Control.defaultPosition = _ability01Control.GUIContainer.anchoredPosition;
        _ability01Control.defaultStickSize = _ability01Control.GUIStick.rect.size;
        _GUIControls[2] = _ability01Control;
        
        _ability02Control = new GUIControl ();
        _ability02Control.GUIContainer = transform.Find("Canvas/Controls/Ability02").GetComponent<RectTransform>();
        _ability02Control.GUIStick = transform.Find("Canvas/Controls/Ability02/Stick").GetComponent<RectTransform>();
        _ability02Control.defaultPosition = _ability02Control.GUIContainer.anchoredPosition;
        _ability02Control.defaultStickSize = _ability02Control.GUIStick.rect.size;
        _GUIControls[3] = _ability02Control;

        // Four inputs, so the input ids and folowIds handed in must be 0 to 3.
        inputs = new Vector2[4];
        inputSnaps = new bool[4];

        pointerDefaultPosition = new Vector3(-392.0f, -185.0f, 0);
        
        _movementControlLocked = transform.Find("Canvas/Controls/MovementLOCKED").gameObject;
        _aimingControlLocked = transform.Find("Canvas/Controls/AimingLOCKED").gameObject;
        _ability01ControllLocked = transform.Find("Canvas/Controls/Ability01LOCKED").gameObject;

        _startPanel = transform.Find("Canvas/StartPanel").GetComponent<RectTransform>();
        _movementPanel = transform.Find("Canvas/MovementPanel").GetComponent<RectTransform>();
        _basicAbilityPanel = transform.Find("Canvas/BasicAbilityPanel").GetComponent<RectTransform>();
        _secondCheckpointPanel = transform.Find("Canvas/SecondCheckpointPanel").GetComponent<RectTransform>();
        _specialAbilityPanel = transform.Find("Canvas/SpecialAbilityPanel").GetComponent<RectTransform>();
        _powerupPickupPanel = transform.Find("Canvas/PowerupPickupPanel").GetComponent<RectTransform>();
        _powerupPanel = transform.Find("Canvas/PowerupPanel").GetComponent<RectTransform>();
        _thirdCheckpointPanel = transform.Find("Canvas/LastCheckpointPanel").GetComponent<RectTransform>();
        _slowLorisPanel = transform.Find("Canvas/BeatSlowLorisPanel").GetComponent<RectTransform>();
        _endPanel = transform.Find("Canvas/EndPanel").GetComponent<RectTransform>();

        _pointer = transform.Find("Canvas/Pointer").GetComponent<RectTransform>();
        _pointerBasicAttack = transform.Find("Canvas/PointerBasicAttack").GetComponent<RectTransform>();
        _pointerSpecialAttack = transform.Find("Canvas/PointerSpecialAttack").GetComponent<RectTransform>();
        _pointerPowerup = transform.Find("Canvas/PointerPowerup").GetComponent<RectTransform>();

        _pointerAnimator = _pointer.GetComponent<Animator>();
        _pointerBasicAttackAnimator = _pointerBasicAttack.GetComponent<Animator>();
        _pointerSpecialAttackAnimator = _pointerSpecialAttack.GetComponent<Animator>();
        _pointerPowerupAnimator = _pointerPowerup.GetComponent<Animator>();

        // These animators sit on the same objects as the movement, aiming and Ability01 containers
        // and play the "circle" hint that SetAnimatorState triggers.
        _movementAnimator = transform.Find("Canvas/Controls/Movement").GetComponent<Animator>();
        _basicabilityAnimator = transform.Find("Canvas/Controls/Aiming").GetComponent<Animator>();
        _specialabilityAnimator = transform.Find("Canvas/Controls/Ability01").GetComponent<Animator>();

        // Its parent holds the quit button; Start hides that parent on a first tutorial run.
        _quitPanel = transform.Find("Canvas/Quit/QuitPanel");
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, and each of those frames runs the same
        // exit that QuitGame runs.
        if(Input.GetKey(KeyCode.Escape))
        {
            // The flag is cleared before the disconnect and the scene load, so the main menu does
            // not see the tutorial flag.
            DataHelper.GlobalData.IsTutorial = false;
            PhotonNetwork.Disconnect();
            ScenesLoader.LoadScene(GameScenes.MainMenu, false);
        }
    }
    
    /// <summary>
    /// Pointers start hidden, and the panel coroutines turn them on. ResetDefaults has to run here,
    /// before the first LateUpdate, because a fresh GUIControl has folowId 0 and would otherwise
    /// follow input 0.
    /// </summary>
    void Start(){
        _pointer.gameObject.SetActive(false);
        _pointerBasicAttack.gameObject.SetActive(false);
        _pointerSpecialAttack.gameObject.SetActive(false);
        _pointerPowerup.gameObject.SetActive(false);

        // On a first tutorial run the quit button's container is hidden, so the player cannot
        // leave through it.
        if(DataHelper.GlobalData.IsFirstTutorial){
            _quitPanel.parent.gameObject.SetActive(false);
        }

        SetGUIState(GUIState.Start);
        ResetDefaults();
    }

    void LateUpdate(){
        //Position update
        for(int i = 0; i < _GUIControls.Length; i++){
            // A control that follows nothing has its target reset to its default every frame, so
            // it drifts back home through the Lerp below.
            if(_GUIControls[i].folowId == -1){
                _GUIControls[i].targetPos = _GUIControls[i].defaultPosition;
            }
            else{
                // Leash step. With _folowDistance 50, input (200,0) and target (0,0): distance
                // 200, factor (200-50)/200 = 0.75, and the target moves by 0.75·(200,0) to
                // (150,0), exactly 50 from the input. Within 50 the target stays where it is.
                float distance = Vector2.Distance(inputs[_GUIControls[i].folowId],_GUIControls[i].targetPos);
                if(distance > _folowDistance){
                    _GUIControls[i].targetPos += ((distance-_folowDistance) / distance ) * ( inputs[_GUIControls[i].folowId] - _GUIControls[i].targetPos);
                }
            }

            // A pending snap places the container directly and clears the flag. Otherwise it
            // eases: with _folowSpeed 0.5, going from (0,0) toward (100,0) gives x = 50, 75, 87.5
            // on successive frames.
            if(_GUIControls[i].folowId != -1 && inputSnaps[_GUIControls[i].folowId]){
                _GUIControls[i].GUIContainer.localPosition = _GUIControls[i].targetPos;
                inputSnaps[_GUIControls[i].folowId] = false;
            }
            else{
                _GUIControls[i].GUIContainer.localPosition = Vector2.Lerp(_GUIControls[i].GUIContainer.localPosition, _GUIControls[i].targetPos, _folowSpeed);
            }
        }

        //cooldown visual update
        for (int i = 0; i < _GUIControls.Length; i++) {
            // includeInactive is true, so this finds the first Image on the stick or its children
            // even when they are hidden, and cooldown keeps updating while a sprite is hidden.
            _GUIControls[i].GUIStick.GetComponentInChildren<Image>(true).fillAmount = _GUIControls[i].cooldown;
        }
    }

    // state methods
    public void SetGUIState(GUIState state){
        // The state is set before the coroutine starts, so the new coroutine's loop sees its own
        // state while the previous one sees a mismatch and tears down on its next resume. A
        // coroutine still in its opening frame delay when the state changes skips its loop and
        // tears down at once.
        currentGUIState = state;
        // The coroutine is chosen by name, e.g. GUIState.PowerupPickup starts
        // "PowerupPickupPanel".
        StartCoroutine (state.ToString () + "Panel");
    }

    /// <summary>
    /// Values come in pairs per hint: 2/5 movement, 10/15 basic attack, 20/25 special ability,
    /// 30/35 powerup. Each is written to the pointer animator's "state" integer. 5, 15 and 25 also
    /// fire the "circle" trigger on the matching control's animator, and any other value does
    /// nothing.
    /// </summary>
    public void SetAnimatorState(int state){
        // Movement
        if(state == 2){
            _pointer.gameObject.SetActive(true);
            _pointerAnimator.SetInteger("state",state);
        }

        else if(state == 5){
            _pointerAnimator.SetInteger("state",state);
            _movementAnimator.SetTrigger("circle");
        }

        // Basic Attack
        else if(state == 10){
            // The general pointer is hidden before the basic attack pointer is shown, so only one
            // hint hand is visible.
            _pointer.gameObject.SetActive(false);
            _pointerBasicAttack.gameObject.SetActive(true);
            _pointerBasicAttackAnimator.SetInteger("state",state);
        }

        else if(state == 15){
            _pointer.gameObject.SetActive(false);
            _pointerBasicAttack.gameObject.SetActive(true);
            _pointerBasicAttackAnimator.SetInteger("state",state);
            _basicabilityAnimator.SetTrigger("circle");
        }

        // Special Ability
        else if(state == 20){
            _pointerSpecialAttack.gameObject.SetActive(true);
            _pointerSpecialAttackAnimator.SetInteger("state",state);
        }

        else if(state == 25){
            _pointerSpecialAttack.gameObject.SetActive(true);
            _pointerSpecialAttackAnimator.SetInteger("state",state);
            _pointerSpecialAttackAnimator.SetInteger("state",state);
            _specialabilityAnimator.SetTrigger("circle");
        }


        // Powerup
        else if(state == 30){
            _pointerPowerup.gameObject.SetActive(true);
            _pointerPowerupAnimator .SetInteger("state",state);
        }

        else if(state == 35){
            _pointerPowerup.gameObject.SetActive(true);
            _pointerPowerupAnimator .SetInteger("state",state);
        }
        
    }

    //QUIT GAME
    public void QuitGame(){
        DataHelper.GlobalData.IsTutorial = false;
        PhotonNetwork.Disconnect();
        ScenesLoader.LoadScene(GameScenes.MainMenu, false);
    }


    public void ShowQuitGamePanel(){
        // The panel is activated first so that the coroutine can scale a visible object.
        _quitPanel.gameObject.SetActive(true);
        StartCoroutine(AnimateQuitPanel());
    }

    public void HideQuitGamePanel(){
        _quitPanel.gameObject.SetActive(false);
    }
    
    IEnumerator AnimateQuitPanel(){
        float timer = 0.0f;
        float time = 0.3f;
        while(timer < time){
            timer += Time.deltaTime;
            // A quarter sine wave (1.5708 ≈ π/2) eases the scale in: at 0.15 s of 0.3 s, factor =
            // sin(π/4) ≈ 0.71.
            float factor = Mathf.Sin((timer/time) * 1.5708f);
            _quitPanel.localScale = new Vector3(factor,factor,factor);
            yield return 0;
        }
        // The last frame can overshoot 0.3 s, and there the sine falls back below 1, so the scale
        // is set exactly to one at the end.
        _quitPanel.localScale = Vector3.one;
    }


    //TUTORIAL PANELS
    public IEnumerator StartPanel(){
        _startPanel.gameObject.SetActive(false);
        transform.Find("Canvas/Controls/Aiming").gameObject.SetActive(false);
        transform.Find("Canvas/Controls/Ability01").gameObject.SetActive(false);
        for(int i = 0; i < 35; i++){
            transform.Find("Canvas/Controls/Ability01").gameObject.SetActive(false);
            yield return null;
        }

        
        while(currentGUIState == GUIState.Start){
            yield return null;
        }
    }

    public IEnumerator MovementPanel(){

        // Fades out the start panel's text and waits 20 frames before showing the movement panel
        // and the state 2 pointer hint.
        _startPanel.Find("TextBox").GetComponent<Fade>().SetValues(false,false,true,false, true, true, 270);
        _startPanel.Find("TextBox").GetComponent<Fade>().FadeOut();

        for(int i = 0; i < 20; i++){
            yield return null;
        }

        _movementPanel.gameObject.SetActive(true);
        SetAnimatorState(2);

        bool checkpointMsg = false;
        bool animPlaying = true;
        bool holdingControls = false;
        float timer = 0.0f;
        while(currentGUIState == GUIState.Movement){
            // The movement control follows an input only while it is being dragged, so this branch
            // is the player holding the stick. The hint animators and pointer are stopped once per
            // hold.
            if(_GUIControls[0].folowId != -1){
                timer += Time.deltaTime;
                holdingControls = true;
                if(animPlaying){
                    _pointerAnimator.enabled = false;
                    _movementAnimator.enabled = false;
                    _pointer.gameObject.SetActive(false);
                    animPlaying = false;
                }
                // The checkpoint text replaces the instructions once. The timer is only reset on
                // the first released frame after a hold, so released time since then also counts
                // toward the 0.5 s.
                if(!checkpointMsg && timer > 0.5f){
                    checkpointMsg = true;
                    _movementPanel.Find("TextBox/Text").gameObject.SetActive(false);
                    _movementPanel.Find("TextBox/TextCheckpoint").gameObject.SetActive(true);
                }
            }
            else{
                timer += Time.deltaTime;
                if(holdingControls){
                    timer = 0.0f;
                    holdingControls = false;
                }
                
                // More than 0.1 s after a release, with the pointer hidden, the hint restarts
                // once: the original text comes back, and the animator's object is toggled off and
                // on to restart it, rebound if it is uninitialised, and sent to state 5. The
                // activeSelf check stops this from repeating every frame.
                if(timer > 0.1 && !_pointer.gameObject.activeSelf){
                    _movementPanel.Find("TextBox/Text").gameObject.SetActive(true);
                    _movementPanel.Find("TextBox/TextCheckpoint").gameObject.SetActive(false);
                    _pointer.gameObject.SetActive(true);
                    _pointerAnimator.enabled = true;
                    _movementAnimator.gameObject.SetActive(false);
                    _movementAnimator.gameObject.SetActive(true);
                    _movementAnimator.enabled = true;
                    if(!_pointerAnimator.isInitialized){
                        _pointerAnimator.Rebind();
                    }
                    if(!_movementAnimator.isInitialized){
                        _movementAnimator.Rebind();
                    }
                    SetAnimatorState(5);
                    animPlaying = true;
                }
            }
            yield return null;
        }
        _movementPanel.Find("TextBox").GetComponent<Fade>().SetValues(false,false,true,false, true, true, 270);
        _movementPanel.Find("TextBox").GetComponent<Fade>().FadeOut();

        _movementAnimator.enabled = false;
        _pointer.gameObject.SetActive(false);
        _GUIControls[0].GUIContainer.gameObject.SetActive(false);
        _movementControlLocked.SetActive(true);
    }

    /// <summary>
    /// A 128-step path for _pointer, advanced once per fixed update. It idles 32 steps at the
    /// movement target with child 0 hidden, moves +(1,1) per step for 64 steps with the child shown
    /// (ending at start+(64,64)), then sits at the start for 32 hidden steps, and loops until
    /// movementPanelPointerActive is cleared. The start is read once, when the coroutine begins.
    /// </summary>
    public IEnumerator MovementPanelPointer(){
        _pointer.gameObject.SetActive(true);
        Vector2 startVec = _GUIControls[0].targetPos;
        Vector2 [] moves = new Vector2[128];
		int [] pointerActive = new int[128];
        for(int i = 0; i < 32;i++){
            moves[i] = startVec;
            pointerActive[i] = 0;
        }
        for(int i = 32; i < 64;i++){
            moves[i] = moves[i-1]+new Vector2(1,1);
            pointerActive[i] = 1;
        }
        for(int i = 64; i < 96;i++){
            moves[i] = moves[i-1]+new Vector2(1,1);
            pointerActive[i] = 1;
        }
        for(int i = 96; i < 128;i++){
            moves[i] = startVec;
            pointerActive[i] = 0;
        }
        int counter = 0;

        while (true){
			_pointer.anchoredPosition = moves[counter];
            if(pointerActive[counter] == 0){
                _pointer.GetChild(0).gameObject.SetActive(false);
			}
			else{
				_pointer.GetChild(0).gameObject.SetActive(true);
			}
            // The flag is tested after positioning, so the current step is still applied before
            // the pointer is hidden.
            if(!movementPanelPointerActive){
                break;
            }
			counter++;
			if(counter == moves.Length){
				counter = 0;
			}
			yield return new WaitForFixedUpdate();
        }
        _pointer.gameObject.SetActive(false);
    }

    /// <summary>
    /// 1 swaps the basic ability text and 2 swaps the special ability text for their "again"
    /// versions; any other value changes nothing.
    /// </summary>
    public void SetAltText(int scene)
    {
        if(scene == 1)
        {
            _basicAbilityPanel.Find("TextBox/Text").gameObject.SetActive(false);
            _basicAbilityPanel.Find("TextBox/TextAgain").gameObject.SetActive(true);
        }
        else if(scene == 2)
        {
            _specialAbilityPanel.Find("TextBox/Text").gameObject.SetActive(false);
            _specialAbilityPanel.Find("TextBox/TextAgain").gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// After 20 frames this enables the aiming control and the panel, keeps the general pointer
    /// forced off for 18 frames, and then starts the state 15 hint. The loop mirrors MovementPanel
    /// but has no checkpoint text.
    /// </summary>
    public IEnumerator BasicAbilityPanel(){

        for (int i = 0; i < 20; i++) {
            yield return null;
        }

        transform.Find("Canvas/Controls/Aiming").gameObject.SetActive(true);
        _basicAbilityPanel.gameObject.SetActive(true);

        for (int i = 0; i < 18; i++) {
            _pointer.gameObject.SetActive(false);
            yield return null;
        }
        SetAnimatorState(15);

        bool checkpointMsg = false;
        bool animPlaying = true;
        bool holdingControls = false;
        float timer = 0.0f;
        while(currentGUIState == GUIState.BasicAbility){
            if(_GUIControls[1].folowId != -1){
                holdingControls = true;
                if(animPlaying){
                    _pointerBasicAttackAnimator.enabled = false;
                    _basicabilityAnimator.enabled = false;
                    _pointerBasicAttack.gameObject.SetActive(false);
                    animPlaying = false;
                }
            }
            else{
                // The timer restarts on the first released frame after a hold and counts only
                // released time, so the hint returns 0.1 s after letting go.
                if(holdingControls){
                    timer = 0.0f;
                    holdingControls = false;
                }
                timer += Time.deltaTime;
                if(timer > 0.1 && !_pointerBasicAttack.gameObject.activeSelf){
                    _pointerBasicAttack.gameObject.SetActive(true);
                    _pointerBasicAttackAnimator.enabled = true;
                    _basicabilityAnimator.gameObject.SetActive(false);
                    _basicabilityAnimator.gameObject.SetActive(true);
                    _basicabilityAnimator.enabled = true;
                    if(!_pointerBasicAttackAnimator.isInitialized){
                        _pointerBasicAttackAnimator.Rebind();
                    }
                    if(!_basicabilityAnimator.isInitialized){
                        _basicabilityAnimator.Rebind();
                    }
                    SetAnimatorState(15);
                    animPlaying = true;
                }
            }
            yield return null;
        }

        _basicAbilityPanel.Find("TextBox").GetComponent<Fade>().SetValues(false,false,true,false, true, true, 90);
        _basicAbilityPanel.Find("TextBox").GetComponent<Fade>().FadeOut();

        _pointerBasicAttack.gameObject.SetActive(false);
        _basicabilityAnimator.enabled = false;
        // Movement was locked when the movement step ended; it is unlocked here for the following
        // steps.
        _GUIControls[0].GUIContainer.gameObject.SetActive(true);
        _movementControlLocked.SetActive(false);
    }
    public void ShowNoTappingMessage(int ability)
    {
        // Runs as a coroutine so that the message can stay on screen and fade out without blocking
        // the caller.
        StartCoroutine(ShowNoTappingMessageRoutine(ability));
    }

    public IEnumerator ShowNoTappingMessageRoutine(int ability){
        RectTransform messagePanel;
        RectTransform textBox;
        // Ability 1 selects the basic attack message, and every other value selects the special
        // ability message.
        if(ability == 1){
            messagePanel =transform.Find("Canvas/DontTapBasic").GetComponent<RectTransform>();
            textBox = transform.Find("Canvas/DontTapBasic/TextBox").GetComponent<RectTransform>();
        }
        else{
            messagePanel =transform.Find("Canvas/DontTapSpecial").GetComponent<RectTransform>();
            textBox = transform.Find("Canvas/DontTapSpecial/TextBox").GetComponent<RectTransform>();
        }

        textBox.gameObject.SetActive(true);
        // Toggling the panel off and on restarts its enable-time behaviour even if it was already
        // showing. The text then stays for 96 fixed steps, about 1.9 s at the default 0.02 s step,
        // before fading.
        messagePanel.gameObject.SetActive(false);
        messagePanel.gameObject.SetActive(true);
        for(int i = 0; i < 96;i++){
            yield return new WaitForFixedUpdate();
        }
        textBox.GetComponent<Fade>().FadeOut();
    }

    /// <summary>
    /// Same 128-step scheme as MovementPanelPointer but from the aiming target, moving (-1,1) per
    /// step to start+(-64,64). The final 32 steps hold at that end point instead of jumping back,
    /// so each loop restarts from the start.
    /// </summary>
    public IEnumerator BasicAbilityPointer(){
        _pointer.gameObject.SetActive(true);
        Vector2 startVec = _GUIControls[1].targetPos;
        Vector2 [] moves = new Vector2[128];
		int [] pointerActive = new int[128];
        for(int i = 0; i < 32;i++){
            moves[i] = startVec;
            pointerActive[i] = 0;
        }
        for(int i = 32; i < 64;i++){
            moves[i] = moves[i-1]+new Vector2(-1,1);
            pointerActive[i] = 1;
        }
        for(int i = 64; i < 96;i++){
            moves[i] = moves[i-1]+new Vector2(-1,1);
            pointerActive[i] = 1;
        }
        for(int i = 96; i < 128;i++){
            moves[i] = moves[i-1];
            pointerActive[i] = 0;
        }
        int counter = 0;

        while (true){
			_pointer.anchoredPosition = moves[counter];
            if(pointerActive[counter] == 0){
                _pointer.GetChild(0).gameObject.SetActive(false);
			}
			else{
				_pointer.GetChild(0).gameObject.SetActive(true);
			}
            if(!basicAbilityPointerActive){
                break;
            }
			counter++;
			if(counter == moves.Length){
				counter = 0;
			}
			yield return new WaitForFixedUpdate();
        }
        _pointer.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Waits 20 frames, shows the checkpoint panel until the state changes, then fades its text.
    /// </summary>
    public IEnumerator SecondCheckpointPanel(){

        for(int i = 0; i < 20; i++){
            yield return null;
        }

        _secondCheckpointPanel.gameObject.SetActive(true);
        while(currentGUIState == GUIState.SecondCheckpoint){
            yield return null;
        }
        _secondCheckpointPanel.Find("TextBox").GetComponent<Fade>().SetValues(false,false,true,false, true, true, 180);
        _secondCheckpointPanel.Find("TextBox").GetComponent<Fade>().FadeOut();
    }
    
    public IEnumerator SpecialAbilityPanel(){

        for(int i = 0; i < 20; i++){
            yield return null;
        }

        transform.Find("Canvas/Controls/Ability01").gameObject.SetActive(true);
        _specialAbilityPanel.gameObject.SetActive(true);

        for (int i = 0; i < 18; i++) {
            yield return null;
        }
        SetAnimatorState(25);

        bool altText = false;
        bool checkpointMsg = false;
        bool animPlaying = true;
        bool holdingControls = false;
        float timer = 0.0f;
        _GUIControls[0].GUIContainer.gameObject.SetActive(false);
        _movementControlLocked.SetActive(true);
        _GUIControls[1].GUIContainer.gameObject.SetActive(false);
        _aimingControlLocked.SetActive(true);
        while(currentGUIState == GUIState.SpecialAbility){
            if(_GUIControls[2].folowId != -1){
                holdingControls = true;

                if(animPlaying){
                    _pointerSpecialAttackAnimator.enabled = false;
                    _specialabilityAnimator.enabled = false;
                    _pointerSpecialAttack.gameObject.SetActive(false);
                    animPlaying = false;
                }
            }
            else{
                timer += Time.deltaTime;
                if(holdingControls){
                    timer = 0.0f;
                    holdingControls = false;
                }
                if(timer > 0.1 && !_pointerSpecialAttack.gameObject.activeSelf){
                    _pointerSpecialAttack.gameObject.SetActive(true);
                    _pointerSpecialAttackAnimator.enabled = true;
                    _specialabilityAnimator.gameObject.SetActive(false);
                    _specialabilityAnimator.gameObject.SetActive(true);
                    _specialabilityAnimator.enabled = true;
                    if(!_pointerSpecialAttackAnimator.isInitialized){
                        _pointerSpecialAttackAnimator.Rebind();
                    }
                    if(!_specialabilityAnimator.isInitialized){
                        _specialabilityAnimator.Rebind();
                    }
                    SetAnimatorState(25);
                    animPlaying = true;
                }
            }
            // The alternate text appears once, when Ability01's cooldown is strictly between 0.6
            // and 0.9 (0.75 qualifies, 0.9 does not) and the tutorial dummy still exists. The
            // cooldown value comes from UpdateCooldown.
            if(_GUIControls[2].cooldown < 0.9f && 
                _GUIControls[2].cooldown > 0.6f && 
                !altText &&
                !FurFight.Framework.Managers.TutorialManager.instance.IsDummyDestroyed()){
                altText = true;
                SetAltText(2);
            }

            yield return null;
        }
        // Teardown unlocks movement, aiming and Ability01. ResetDefaults then drops every follow,
        // sends targets home and refills all cooldowns to 1.
        _specialAbilityPanel.Find("TextBox").GetComponent<Fade>().SetValues(false,false,true,false, true, true, 90);
        _specialAbilityPanel.Find("TextBox").GetComponent<Fade>().FadeOut();

        _specialabilityAnimator.enabled = false;
        _pointerSpecialAttack.gameObject.SetActive(false);
        _GUIControls[0].GUIContainer.gameObject.SetActive(true);
        _movementControlLocked.SetActive(false);
        _GUIControls[1].GUIContainer.gameObject.SetActive(true);
        _aimingControlLocked.SetActive(false);
        ResetDefaults();
        _GUIControls[1].GUIContainer.gameObject.SetActive(true);
        _aimingControlLocked.SetActive(false);
        _GUIControls[2].GUIContainer.gameObject.SetActive(true);
        _ability01ControllLocked.SetActive(false);
        ResetDefaults();
    }

    /// <summary>
    /// Both halves use the same point, so the pointer stays on the Ability01 target and blinks:
    /// child 0 is hidden for 64 steps and shown for 64.
    /// </summary>
    public IEnumerator SpecialAbilityPointer1(){
        _pointer.gameObject.SetActive(true);
        Vector2 startVec = _GUIControls[2].targetPos;
        Vector2 [] moves = new Vector2[128];
		int [] pointerActive = new int[128];
        for(int i = 0; i < 64;i++){
            moves[i] = startVec;
            pointerActive[i] = 0;
        }
        for(int i = 64; i < 128;i++){
            moves[i] = startVec;
            pointerActive[i] = 1;
        }
        int counter = 0;

        while (true){
			_pointer.anchoredPosition = moves[counter];
            if(pointerActive[counter] == 0){
                _pointer.GetChild(0).gameObject.SetActive(false);
			}
			else{
				_pointer.GetChild(0).gameObject.SetActive(true);
			}
            if(specialAbilityPointerActive == false){
                break;
            }
			counter++;
			if(counter == moves.Length){
				counter = 0;
			}
			yield return new WaitForFixedUpdate();
        }
        _pointer.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Same path shape as BasicAbilityPointer, from the Ability01 target. It re-activates _pointer
    /// on every step, so anything that hides the pointer is overridden until
    /// specialAbilityPointerActive2 is cleared.
    /// </summary>
    public IEnumerator SpecialAbilityPointer2(){
         Vector2 startVec = _GUIControls[2].targetPos;
         Vector2 [] moves = new Vector2[128];
 		int [] pointerActive = new int[128];
         for(int i = 0; i < 32;i++){
             moves[i] = startVec;
             pointerActive[i] = 0;
         }
         for(int i = 32; i < 64;i++){
             moves[i] = moves[i-1]+new Vector2(-1,1);
             pointerActive[i] = 1;
         }
         for(int i = 64; i < 96;i++){
             moves[i] = moves[i-1]+new Vector2(-1,1);
             pointerActive[i] = 1;
         }
         for(int i = 96; i < 128;i++){
             moves[i] = moves[i-1];
             pointerActive[i] = 0;
         }
         int counter = 0;

         while (true){
            _pointer.gameObject.SetActive(true);
 			_pointer.anchoredPosition = moves[counter];
             if(pointerActive[counter] == 0){
                 _pointer.GetChild(0).gameObject.SetActive(false);
 			} else{
 				_pointer.GetChild(0).gameObject.SetActive(true);
 			}
             if(!specialAbilityPointerActive2){
                 break;
             }
 			counter++;
 			if(counter == moves.Length){
 				counter = 0;
 			}
 			yield return new WaitForFixedUpdate();
         }
        _pointer.gameObject.SetActive(false);
     }

    /// <summary>
    /// Shows the pickup panel and enables the Ability02 control. On exit aiming and Ability01 are
    /// locked, which leaves movement and Ability02 for the powerup step.
    /// </summary>
    public IEnumerator PowerupPickupPanel(){
        for(int i = 0; i < 20; i++){
            yield return null;
        }

        _powerupPickupPanel.gameObject.SetActive(true);
        transform.Find("Canvas/Controls/Ability02").gameObject.SetActive(true);
        while(currentGUIState == GUIState.PowerupPickup){
            yield return null;
        }

        _powerupPickupPanel.Find("TextBox").GetComponent<Fade>().SetValues(false,false,true,false, true, true, 180);
        _powerupPickupPanel.Find("TextBox").GetComponent<Fade>().FadeOut();
        _GUIControls[1].GUIContainer.gameObject.SetActive(false);
        _aimingControlLocked.SetActive(true);
        _GUIControls[2].GUIContainer.gameObject.SetActive(false);
        _ability01ControllLocked.SetActive(true);
    }

    /// <summary>
    /// Shows the panel after 10 frames and starts the state 30 hint 12 frames later. On exit it
    /// hides the panel and hint, unlocks aiming and Ability01, and resets every control.
    /// </summary>
    public IEnumerator PowerupPanel(){
        for(int i = 0; i < 10; i++){  
            yield return null;
        }
        _powerupPanel.gameObject.SetActive(true);
        for(int i = 0; i < 12; i++){  
            yield return null;
        }
        SetAnimatorState(30);
        while(currentGUIState == GUIState.Powerup){
            yield return null;
        }
        _powerupPanel.gameObject.SetActive(false);
        _pointerPowerup.gameObject.SetActive(false);
        _GUIControls[1].GUIContainer.gameObject.SetActive(true);
        _aimingControlLocked.SetActive(false);
        _GUIControls[2].GUIContainer.gameObject.SetActive(true);
        _ability01ControllLocked.SetActive(false);
        ResetDefaults();
    }
    
    /// <summary>
    /// A blink in place on the Ability02 target, like SpecialAbilityPointer1: 64 hidden steps, then
    /// 64 shown.
    /// </summary>
    public IEnumerator PowerupPointer(){
        _pointer.gameObject.SetActive(true);
        Vector2 startVec = _GUIControls[3].targetPos;
        Vector2 [] moves = new Vector2[128];
		int [] pointerActive = new int[128];
        for(int i = 0; i < 64;i++){
            moves[i] = startVec;
            pointerActive[i] = 0;
        }
        for(int i = 64; i < 128;i++){
            moves[i] = startVec;
            pointerActive[i] = 1;
        }
        int counter = 0;

        while (true){
			_pointer.anchoredPosition = moves[counter];
            if(pointerActive[counter] == 0){
                _pointer.GetChild(0).gameObject.SetActive(false);
			}
			else{
				_pointer.GetChild(0).gameObject.SetActive(true);
			}
            if(powerupPointerActive == false){
                break;
            }
			counter++;
			if(counter == moves.Length){
				counter = 0;
			}
			yield return new WaitForFixedUpdate();
        }
        _pointer.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Same show, wait and fade pattern as SecondCheckpointPanel.
    /// </summary>
    public IEnumerator ThirdCheckpointPanel(){
        for(int i = 0; i < 20; i++){
            yield return null;
        }
        _thirdCheckpointPanel.gameObject.SetActive(true);
        while(currentGUIState == GUIState.ThirdCheckpoint){
            yield return null;
        }
        _thirdCheckpointPanel.Find("TextBox").GetComponent<Fade>().SetValues(false,false,true,false, true, true, 180);
        _thirdCheckpointPanel.Find("TextBox").GetComponent<Fade>().FadeOut();
    }
    
    /// <summary>
    /// Same show, wait and fade pattern, for the SlowLoris state.
    /// </summary>
    public IEnumerator SlowLorisPanel(){
        for(int i = 0; i < 20; i++){
            yield return null;
        }
        _slowLorisPanel.gameObject.SetActive(true);
        while(currentGUIState == GUIState.SlowLoris){
            yield return null;
        }
        _slowLorisPanel.Find("TextBox").GetComponent<Fade>().SetValues(false,false,true,false, true, true, 180);
        _slowLorisPanel.Find("TextBox").GetComponent<Fade>().FadeOut();
    }
    
    /// <summary>
    /// Waits 23 frames before showing and simply deactivates the panel when the state changes, with
    /// no fade.
    /// </summary>
    public IEnumerator EndPanel(){
        
        for(int i = 0; i < 23; i++){
            yield return null;
        }
        _endPanel.gameObject.SetActive(true);
        while(currentGUIState == GUIState.End){
            yield return null;
        }
        _endPanel.gameObject.SetActive(false);
    }
    public IEnumerator EveryplayPanel(){
        _everyplayPanel.gameObject.SetActive(true);
        while(currentGUIState == GUIState.Everyplay){
            yield return null;
        }
        _everyplayPanel.gameObject.SetActive(false);
    }

    public void SetMovementActive(bool on){
    }
    
    public void SetBasicAttackActive(bool on){
    }
    
    public void SetSpecialAttackActive(bool on){
    }
    
    /// <summary>
    /// For every control: positionId becomes its index, following stops, the target returns to its
    /// default and the cooldown fills to 1. Start relies on this running before the first
    /// LateUpdate.
    /// </summary>
    public void ResetDefaults(){
        for(int i = 0; i < _GUIControls.Length; i++){
            _GUIControls[i].positionId = i;
            _GUIControls[i].folowId = -1;
            _GUIControls[i].targetPos = _GUIControls[i].defaultPosition;
            _GUIControls[i].cooldown = 1.0f;
        }
    }

    /// <summary>
    /// Single-control version of ResetDefaults that leaves positionId untouched.
    /// </summary>
    public void ResetDefault(int controlId){
        _GUIControls[controlId].targetPos = _GUIControls[controlId].defaultPosition;
        _GUIControls[controlId].folowId = -1;
        _GUIControls[controlId].cooldown = 1.0f;
    }

	/// <summary>
	/// folowId has to be 0 to 3, because LateUpdate uses it to index inputs and inputSnaps.
	/// </summary>
	public void FolowInput(int controlId, int folowId){

		_GUIControls [controlId].folowId = folowId;
	}
	
	public void UnfolowInput(int controlId){
		_GUIControls[controlId].folowId = -1;
	}

	public void UpdateInput(int inputId, Vector2 input, bool snap){
		// Maps screen pixels to a 1920x1080 space centered on the origin. On a 1280x720 screen a
		// touch at (640,360) gives 640·1.5−960 = 0 and 360·1.5−540 = 0, the center; (0,0) gives
		// (−960,−540). The axes are scaled independently, so other aspect ratios stretch.
		inputs[inputId] = new Vector2(input.x * (1920.0f/Screen.width) - 960.0f, input.y * (1080.0f/Screen.height) - 540.0f);
		inputSnaps [inputId] = snap;
	}
	
	public void UpdateCooldown(int controlId, float cooldown){
		_GUIControls[controlId].cooldown = cooldown;
	}
	
	/// <summary>
	/// Inverse of UpdateInput applied to the movement target: target (0,0) on a 1280x720 screen
	/// returns (640,360). It reports where the control is heading, not its current eased position.
	/// </summary>
	public Vector2 getMovGUICenter(){
		return new Vector2((_GUIControls[0].targetPos.x+960.0f) * Screen.width / 1920.0f,(_GUIControls[0].targetPos.y+540.0f) * Screen.height/1080.0f);
	}
	
	public Vector2 getBasicGUICenter(){
		return new Vector2((_GUIControls[1].targetPos.x+960.0f) * Screen.width / 1920.0f,(_GUIControls[1].targetPos.y+540.0f) * Screen.height/1080.0f);
	}

	public Vector2 getSpecialGUICenter(){
		return new Vector2((_GUIControls[2].targetPos.x+960.0f) * Screen.width / 1920.0f,(_GUIControls[2].targetPos.y+540.0f) * Screen.height/1080.0f);
	}
	
	public void SelectAbility(int abilityId){
		// Only stored; it has no effect on how the controls behave.
		activeAimControlId = abilityId;
	}
	
	public float[] GetGUIInitializationValues(){
		// The layout is fixed. 0 is the canvas scale, then x, y and stick width for Ability01,
		// Ability02, movement and aiming, as PlayerInput reads them.
		float[] values = new float[13];
		values [0] = getMainCanvasScale ();
		// Each getter builds a new array on every call. The x and y values are Transform.position,
		// the world position, which is a different space from targetPos.
		values [1] = getGUIAbility01Data () [0];
		values [2] = getGUIAbility01Data () [1];
		values [3] = getGUIAbility01Data () [2];
		values [4] = getGUIAbility02Data () [0];
		values [5] = getGUIAbility02Data () [1];
		values [6] = getGUIAbility02Data () [2];
		values [7] = getGUIMovementData () [0];
		values [8] = getGUIMovementData () [1];
		values [9] = getGUIMovementData () [2];
		values [10] = getGUIAimingData () [0];
		values [11] = getGUIAimingData () [1];
		values [12] = getGUIAimingData () [2];
		return values;
	}
	
	public float getMainCanvasScale(){
		// Reports the canvas's current scaleFactor.
		return _gameCanvas.scaleFactor;
	}
	
	public float[] getGUIAimingData(){
        // Reads through the named copy, which is valid because its RectTransform references are
        // the same objects held in _GUIControls[1].
        return new float[]{
            _aimingControl.GUIContainer.position.x,
            _aimingControl.GUIContainer.position.y,
            _aimingControl.GUIStick.rect.width
            };
	}
	
	public float[] getGUIMovementData(){
        return new float[]{
            _movementControl.GUIContainer.position.x,
            _movementControl.GUIContainer.position.y,
            _movementControl.GUIStick.rect.width
            };
	}
	
	public float[] getGUIAbility01Data(){
        return new float[] {
            _ability01Control.GUIContainer.position.x,
            _ability01Control.GUIContainer.position.y,
            _ability01Control.GUIStick.rect.width
            };
	}

	public float[] getGUIAbility02Data(){
        return new float[] {
            _ability02Control.GUIContainer.position.x,
            _ability02Control.GUIContainer.position.y,
            _ability02Control.GUIStick.rect.width
            };
	}


    public void UpdatePing(int ping){
        _pingText.text = ""+ping;
    }
    
    public void UpdateFPS(float fps){
        _fpsText.text = ""+fps;
    }
    public void ShowAbility01Sprite(Sprite abilitySprite){
        // The stick is activated first, so the Image search finds it; the sprite goes on the first
        // Image on the stick or its children.
        _ability01Control.GUIStick.gameObject.SetActive(true);
        _ability01Control.GUIStick.GetComponentInChildren<Image>().sprite = abilitySprite;
    }

    /// <summary>
    /// Called through PlayerAbilities.ShowPowerupSpriteAction, so the powerup icon appears on the
    /// Ability02 stick.
    /// </summary>
    public void ShowAbility02Sprite(Sprite abilitySprite){
        _ability02Control.GUIStick.gameObject.SetActive(true);
        _ability02Control.GUIStick.GetComponentInChildren<Image>().sprite = abilitySprite;
    }

	
	public void HideAbility01Sprite(){
        _ability01Control.GUIStick.gameObject.SetActive(false);
	}

    /// <summary>
    /// Called through PlayerAbilities.HidePowerupSpriteAction; hiding the stick hides its icon and
    /// fill.
    /// </summary>
    public void  HideAbility02Sprite(){
        _ability02Control.GUIStick.gameObject.SetActive(false);
    }

    public void RoundStart(){
        // Starts a fresh StartPanel coroutine, and any panel coroutine still looping on another
        // state exits.
        SetGUIState(GUIState.Start);
	}


	public void ClientReady(){
		Debug.Log ("Client ready button");
	}
	
	public void StartGame(){
        Debug.Log("start game button");
	}
	
	public void RestartGame(){

	}
	
	public void TimeUpdate(int secondsLeft){
	}

    /// <summary>
    /// Only aiming (1) and Ability01 (2) have arrows, so these are the two ids that get the
    /// player's yaw.
    /// </summary>
    void OnUpdatePlayerDirection(float yawAngle){
        UpdateArrowDirection(yawAngle,false,1);
        UpdateArrowDirection(yawAngle,false,2);
    }

    public void UpdateArrowDirection(float angle, bool isActive, int controlId){
        // The Z rotation is −angle, so a positive yaw turns the arrow clockwise on screen.
        _GUIControls[controlId].GUIArrow.rotation = Quaternion.Euler(0,0, -angle);
        // Places the arrow 0.6 stick widths out along (sin, cos) of the yaw. With angle 90 and a
        // default stick width of 100, the direction is (1,0) and the arrow sits at (60,0) with
        // rotation −90.
        Vector2 direction = new Vector2(Mathf.Sin(Mathf.Deg2Rad * angle), Mathf.Cos(Mathf.Deg2Rad * angle));
        direction.Normalize();
        direction = direction * _GUIControls[controlId].defaultStickSize.x * 0.6f;
        // Restores the stick to the size captured in Awake on every direction update.
        _GUIControls[controlId].GUIStick.sizeDelta =  _GUIControls[controlId].defaultStickSize;
        _GUIControls[controlId].GUIArrow.anchoredPosition = direction;
    }
}
