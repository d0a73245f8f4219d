/*
 * Runs the tutorial as a chain of coroutine states. Start spawns the networked tutorial player,
 * and then Movement, BasicAbility, SecondCheckpoint, SpecialAbility, Powerup, ThirdCheckpoint,
 * SlowLoris and End follow in that order. Each state sets its GUI state, places and activates its
 * objective, and polls a flag each frame until it is raised. The public event methods only set
 * those flags; the running coroutine clears its flag and calls SetTutorialState, then leaves its
 * loop on its next resume and tears down its own objects. Update turns the arrow toward the last
 * target a state chose, and FixedUpdate advances a frame counter that PlayerInput and Ability read
 * through static delegates. End reports an achievement, then StopGame disconnects from Photon,
 * clears the tutorial flags and loads the init scene.
 */
using System.Collections;
using System.Collections.Generic;
using FurFight.Framework.Helpers;
using FurFight.Framework.Services;
using FurFight.OtherScripts;
using FurFight.OtherScripts.GUIExtensions;
using Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Analytics;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Social;
using ExitGames.Client.Photon;
using FurFight.Framework.Data;
using FurFight.Framework.Constans;
namespace FurFight.Framework.Managers
{
    public class TutorialManager : PunBehaviour
    {
        #region PUBLIC_VARIABLES
        /// <summary>
        /// Its local z rotation is rewritten every Update to face arrowTargetPosition, even while
        /// hidden; the states show and hide it.
        /// </summary>
        public Transform tutorialArrow;
        public GameObject tutorialArrowGUI;
        public GameObject targetDummy, targetSlowLoris;
        public GameObject powerupBox;
        public GameObject moveToObjective, moveToObjective2, moveToObjective3;

        private bool movementObjectiveReached = false;
        private bool movementObjective2Reached = false;
        private bool movementObjective3Reached = false;
        private bool targetDummyDestroyed = false;
        private bool ability01Selected = false;
        private bool ability02Selected = false;
        private bool powerupPickedup = false;
        /// <summary>
        /// The spot the ability steps pin the player to and send them back to; it is taken from the
        /// player's position on reaching a checkpoint, with y forced to 0 at the second checkpoint
        /// and on resets.
        /// </summary>
        private Vector3 checkpointPosition;
        /// <summary>
        /// A copied Vector3, so moving the aimed-at object later does not move the target until a
        /// state assigns it again; before the first assignment it is the origin.
        /// </summary>
        private Vector3 arrowTargetPosition;
        private PlayerController tutorialPlayer;
        #endregion

        #region Singleton
        private static TutorialManager _instance;


        private TutorialManager() { }

        /// <summary>
        /// Finds the manager in the scene on first access and caches it; while none exists it
        /// returns null and searches again on each call.
        /// </summary>
        public static TutorialManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
                }

                return _instance;
            }
        }
        #endregion

        #region Unify networking
        NetworkManager networkManager;
        /// <summary>
        /// Reset to 0 in Awake and counted up once per FixedUpdate, so GetLocalFrame reports fixed
        /// steps since Awake.
        /// </summary>
        [HideInInspector]
        public int localFrame = 0;
        public int serverFrame = 0;

        public int GetLocalFrame()
        {
            return localFrame;
        }
        public int GetServerFrame()
        {
            return serverFrame;
        }
        #endregion

        #region STATE_MACHINE

        public enum TutorialState
        {
            Start,
            Movement,
            BasicAbility,
            SecondCheckpoint,
            SpecialAbility,
            Powerup,
            ThirdCheckpoint,
            SlowLoris,
            End
        }
        /// <summary>
        /// Written only by SetTutorialState; each state coroutine keeps looping only while this
        /// still names its own state.
        /// </summary>
        public TutorialState currentTutorialState;

        /// <summary>
        /// Starts the coroutine named after the enum member plus "State", e.g. Powerup runs
        /// PowerupState, so a member and its coroutine must be renamed together. StartCoroutine
        /// runs the new coroutine up to its first yield before returning, so it acts before the
        /// caller's next lines. The old coroutine sees the changed state when next resumed, leaves
        /// its loop and runs its cleanup.
        /// </summary>
        public void SetTutorialState(TutorialState state)
        {
            currentTutorialState = state;
            StartCoroutine(state.ToString() + "State");
        }

        /// <summary>
        /// Runs synchronously from Start() up to its first yield, so tutorialPlayer is set before
        /// the first Update reads it; the closing loop ends at once because the state is already
        /// Movement.
        /// </summary>
        public IEnumerator StartState()
        {
            SpawnTutorialPlayer();
            tutorialPlayer.GetComponent<PlayerInput>().BlockControls(false, true);
            for (int i = 0; i < 2; ++i) yield return 0;
            SetTutorialState(TutorialState.Movement);
            while (currentTutorialState == TutorialState.Start) yield return 0;
        }
        public IEnumerator MovementState()
        {
            for (int i = 0; i < 2; ++i) yield return 0;
            TutorialGUI.instance.SetGUIState(TutorialGUI.GUIState.Movement);
            moveToObjective.SetActive(true);
            moveToObjective.transform.position = new Vector3(-1.39f, 0.5f, -5.32f);
            arrowTargetPosition = moveToObjective.transform.position;
            // Six frames pass between choosing the target and showing the arrow, and Update
            // rotates the arrow during that time, so it appears already facing the objective.
            for(int i = 0; i < 6; ++i) yield return 0;
            tutorialArrow.gameObject.SetActive(true);
            while (currentTutorialState == TutorialState.Movement)
            {
                if (movementObjectiveReached)
                {
                    movementObjectiveReached = false;
                    // The checkpoint is where the player touched the objective. SetTutorialState
                    // starts BasicAbilityState, which pins the player there at once; the position
                    // is then set again and the controls changed for the ability step.
                    checkpointPosition = tutorialPlayer.transform.position;
                    SetTutorialState(TutorialState.BasicAbility);
                    tutorialPlayer.transform.position = checkpointPosition;
                    tutorialPlayer.GetComponent<PlayerInput>().BlockControls(true, false);
                    tutorialPlayer.GetComponent<PlayerInput>().ResetBasicAbilityControls();
                }
                yield return 0;
            }
            moveToObjective.SetActive(false);
            tutorialArrow.gameObject.SetActive(false);
        }
        public IEnumerator BasicAbilityState()
        {
            // Holds the player at the checkpoint for two frames, the first of them inside the
            // SetTutorialState call made by MovementState.
            for (int i = 0; i < 2; ++i)
            {
                tutorialPlayer.transform.position = checkpointPosition;
                yield return 0;
            }
            TutorialGUI.instance.SetGUIState(TutorialGUI.GUIState.BasicAbility);
            targetDummy.transform.position = new Vector3(-3.16f, 0, -6.69f);
            targetDummy.SetActive(true);
            targetDummy.GetComponent<TargetDummyObjective>().ResetDummy(new List<int>() {10, 20, 30, 40 });
            PlayerInputTutorial playerInput = tutorialPlayer.GetComponent<PlayerInputTutorial>();
            float timer = 0.0f;
            while (currentTutorialState == TutorialState.BasicAbility)
            {
                // The destroy flag is shared with the other dummy steps, so it is cleared before
                // moving on; the rest of this iteration still runs once before the loop sees the
                // new state.
                if(targetDummyDestroyed)
                {
                    targetDummyDestroyed = false;
                    SetTutorialState(TutorialState.SecondCheckpoint);
                }

                // timer adds only the frames in which the basic ability is on cooldown and is not
                // cleared when the ability comes off cooldown; at 60 frames per second, 0.5 s is
                // about 30 such frames.
                if(!tutorialPlayer.GetComponent<PlayerAbilities>()._basicAbility.isOffCooldown)
                {
                    timer += Time.deltaTime;
                }
                // Past 0.5 s with the dummy still alive, the blackout starts, and the enabled
                // check keeps it from restarting while it is on. Past 0.8 s the player goes back
                // to the checkpoint on the ground, the ability's trigger frame is set to -100, the
                // alternate hint shows and the window starts over.
                if (timer > 0.5f && targetDummy.GetComponent<TargetDummyObjective>().GetHealth() > 0)
                {
                    if(!BlackOutEffectGUI.Instance.enabled)
                    {
                        BlackOutEffectGUI.Instance.enabled = true;
                        BlackOutEffectGUI.Instance.Activate(1.1f);
                    }
                    if(timer > 0.8f)
                    {
                        tutorialPlayer.GetComponent<PlayerAbilities>()._basicAbility.triggerFrame = -100;
                        tutorialPlayer.transform.position = new Vector3(checkpointPosition.x, 0, checkpointPosition.z);
                        timer = 0.0f;
                        TutorialGUI.instance.SetAltText(1);
                    }
                }

                // A click count above one shows the no-tapping hint and drops the count back to
                // one, so the hint shows again each time the count climbs past one.
                if(playerInput.clickCount > 1)
                {
                    TutorialGUI.instance.ShowNoTappingMessage(1);
                    playerInput.clickCount= 1;
                }
                yield return 0;
            }
            // Runs one frame after the switch to SecondCheckpoint, well before that state's
            // ten-frame wait ends.
            targetDummy.SetActive(false);
            tutorialPlayer.GetComponent<PlayerInput>().BlockControls(false, false);
            tutorialPlayer.GetComponent<PlayerInput>().ResetBasicAbilityControls();
            UnsubscribeEvents();
            
        }
        public IEnumerator SecondCheckpointState()
        {
            // The ten-frame wait, plus six more frames before the arrow shows, puts this setup
            // after the previous coroutine's cleanup, which hides the arrow one frame after the
            // switch.
            for(int i = 0; i < 10; ++i) yield return 0;
            TutorialGUI.instance.SetGUIState(TutorialGUI.GUIState.SecondCheckpoint);
            moveToObjective2.SetActive(true);
            moveToObjective2.transform.position = new Vector3(-2.21f, 0.5f, -1.97f);
            arrowTargetPosition = moveToObjective2.transform.position;
            for (int i = 0; i < 6; ++i) yield return 0;
            tutorialArrow.gameObject.SetActive(true);
            while (currentTutorialState == TutorialState.SecondCheckpoint)
            {
                if (movementObjective2Reached)
                {
                    // Controls are blocked before the switch. The checkpoint keeps the player's x
                    // and z with y set to 0, for SpecialAbilityState to pin to.
                    tutorialPlayer.GetComponent<PlayerInput>().BlockControls(true, true, false);
                    movementObjective2Reached = false;
                    checkpointPosition = new Vector3(tutorialPlayer.transform.position.x, 0, tutorialPlayer.transform.position.z);
                    SetTutorialState(TutorialState.SpecialAbility);
                }
                yield return 0;
            }
            moveToObjective2.SetActive(false);
            tutorialArrow.gameObject.SetActive(false);
        }
        public IEnumerator SpecialAbilityState()
        {
            // Pins the player at the checkpoint for twelve frames, the first one run synchronously
            // inside SetTutorialState.
            for(int i = 0; i < 12; ++i)
            {
                tutorialPlayer.transform.position = checkpointPosition;
                yield return 0;
            }
            TutorialGUI.instance.SetGUIState(TutorialGUI.GUIState.SpecialAbility);

            PlayerInputTutorial playerInput = tutorialPlayer.GetComponent<PlayerInputTutorial>();
            float timer = 0.0f;

            tutorialPlayer.GetComponent<PlayerInput>().ResetBasicAbilityControls();
            tutorialPlayer.GetComponent<PlayerInput>().ResetSpecialAbilityControls();

            targetDummy.transform.position = new Vector3(-1.61f, 0, -4.07f);
            targetDummy.SetActive(true);
            targetDummy.GetComponent<TargetDummyObjective>().ResetDummy(new List<int>() { 11, 21, 31, 41 });
            timer = 0.0f;
            while (currentTutorialState == TutorialState.SpecialAbility)
            {
                if (targetDummyDestroyed)
                {
                    targetDummyDestroyed = false;
                    SetTutorialState(TutorialState.Powerup);
                }

                // Uses the same cooldown timer, blackout, reset and no-tapping handling as
                // BasicAbilityState, applied to the special ability with hint index 2.
                if (!tutorialPlayer.GetComponent<PlayerAbilities>()._specialAbility.isOffCooldown)
                {
                    timer += Time.deltaTime;
                }
                if (timer > 0.5f && targetDummy.GetComponent<TargetDummyObjective>().GetHealth() > 0)
                {
                    if (!BlackOutEffectGUI.Instance.enabled)
                    {
                        BlackOutEffectGUI.Instance.enabled = true;
                        BlackOutEffectGUI.Instance.Activate(1.1f);
                    }
                    if (timer > 0.8f)
                    {
                        tutorialPlayer.GetComponent<PlayerAbilities>()._specialAbility.triggerFrame = -100;
                        tutorialPlayer.transform.position = new Vector3(checkpointPosition.x, 0, checkpointPosition.z);
                        timer = 0.0f;
                        TutorialGUI.instance.SetAltText(2);
                    }
                }

                if (playerInput.clickCount > 1)
                {
                    TutorialGUI.instance.ShowNoTappingMessage(2);
                    playerInput.clickCount = 1;
                }
                yield return 0;
            }
            targetDummy.SetActive(false);
            tutorialPlayer.GetComponent<PlayerInput>().BlockControls(false, false, false);
            tutorialPlayer.GetComponent<PlayerInput>().ResetBasicAbilityControls();
            UnsubscribeEvents();
        }
        public IEnumerator PowerupState()
        {
            for(int i = 0; i < 12; ++i) yield return 0;
            TutorialGUI.instance.SetGUIState(TutorialGUI.GUIState.PowerupPickup);
            powerupBox.transform.position = new Vector3(-5.57f, 0.82f, 7.01f);
            powerupBox.SetActive(true);
            arrowTargetPosition = powerupBox.transform.position;
            for(int i = 0; i < 6; ++i) yield return 0;
            tutorialArrow.gameObject.SetActive(true);
            float powerupTimer = 0.0f;
            float timer = 0.0f;
            PlayerAbilities playerAbilities = tutorialPlayer.GetComponent<PlayerAbilities>();
            while (currentTutorialState == TutorialState.Powerup)
            {
                // On pickup, part of the controls come back, the hint changes, a dummy is placed
                // with the default ResetDummy and the arrow points at it. timer restarts, so the
                // arrow stays on the dummy until 0.5 s of frames with currentPowerup at -1 have
                // passed.
                if(powerupPickedup)
                {
                    powerupPickedup = false;
                    tutorialPlayer.GetComponent<PlayerInput>().BlockControls(false, true);
                    TutorialGUI.instance.SetGUIState(TutorialGUI.GUIState.Powerup);

                    targetDummy.transform.position = new Vector3(-4.75f, 0, 4.07f);
                    targetDummy.SetActive(true);
                    targetDummy.GetComponent<TargetDummyObjective>().ResetDummy();
                    arrowTargetPosition = targetDummy.transform.position;
                    timer = 0.0f;
                }

                if(targetDummyDestroyed)
                {
                    targetDummyDestroyed = false;
                    SetTutorialState(TutorialState.ThirdCheckpoint);
                    // The arrow is hidden at once, because ThirdCheckpointState only sets a new
                    // target after its ten-frame wait.
                    tutorialArrow.gameObject.SetActive(false);
                }

                // While the box is inactive, powerupTimer counts up; after 2 s it brings the box
                // back and starts again from 0.
                if(!powerupBox.gameObject.activeSelf)
                {
                    powerupTimer += Time.deltaTime;
                    if(powerupTimer > 2.0f)
                    {
                        powerupTimer = 0.0f;
                        powerupBox.SetActive(true);
                    }
                }
                // Example: after a pickup, 0.6 s of frames with currentPowerup at -1 while the
                // dummy still has health sends the arrow back to the box.
                if(playerAbilities.currentPowerup == -1)
                {
                    timer += Time.deltaTime;
                    if(timer > 0.5f && targetDummy.GetComponent<TargetDummyObjective>().GetHealth() > 0)
                    {
                        arrowTargetPosition = powerupBox.transform.position;
                    }
                }
                yield return 0;
            }  
            targetDummy.SetActive(false);
            tutorialPlayer.GetComponent<PlayerInput>().BlockControls(false, false, false);
            tutorialPlayer.GetComponent<PlayerInput>().ResetBasicAbilityControls();
            tutorialPlayer.GetComponent<PlayerInput>().ResetSpecialAbilityControls();
            UnsubscribeEvents();
        }
        public IEnumerator ThirdCheckpointState()
        {
            for(int i = 0; i < 10; ++i)
            {
                yield return 0;
            }
            TutorialGUI.instance.SetGUIState(TutorialGUI.GUIState.ThirdCheckpoint);
            moveToObjective3.SetActive(true);
            moveToObjective3.transform.position = new Vector3(0.94f, 0.5f, 4.69f);
            arrowTargetPosition = moveToObjective3.transform.position;
            for (int i = 0; i < 6; ++i) yield return 0;
            tutorialArrow.gameObject.SetActive(true);
            while (currentTutorialState == TutorialState.ThirdCheckpoint)
            {
                if (movementObjective3Reached)
                {
                    movementObjective3Reached = false;
                    // The arrow is hidden at the moment of the switch, so this state's exit only
                    // deactivates the objective.
                    tutorialArrow.gameObject.SetActive(false);
                    SetTutorialState(TutorialState.SlowLoris);
                }
                yield return 0;
            }
            moveToObjective3.SetActive(false);
        }
        public IEnumerator SlowLorisState()
        {
            for(int i = 0; i < 12; ++i) yield return 0;
            TutorialGUI.instance.SetGUIState(TutorialGUI.GUIState.SlowLoris);
            // Clears the shared flag before the loris is activated, so a destroy reported before
            // this point does not end the step at once.
            targetDummyDestroyed = false;
            targetSlowLoris.SetActive(true);
            targetSlowLoris.GetComponent<TargetDummyObjective>().ResetDummy(new List<int>() { 10, 20, 21, 30, 40 });
            // Read once here, so the arrow keeps aiming at this spot even if the loris moves
            // afterwards.
            arrowTargetPosition = targetSlowLoris.transform.position;
            for (int i = 0; i < 6; ++i) yield return 0;
            tutorialArrow.gameObject.SetActive(true);
            while (currentTutorialState == TutorialState.SlowLoris)
            {
                if (targetDummyDestroyed)
                {
                    // The movement script is switched off as soon as the loris is destroyed; the
                    // death sequence below starts when the loop sees End on the next frame.
                    targetSlowLoris.GetComponent<SlowLorisMovement>().enabled = false;
                    targetDummyDestroyed = false;
                    tutorialArrow.gameObject.SetActive(false);
                    SetTutorialState(TutorialState.End);
                }
                yield return 0;
            }

            // Fires the death trigger and also plays the death state on layer 0 directly.
            Animator anim = targetSlowLoris.transform.Find("_MageAnimator").GetComponent<Animator>();
            anim.SetTrigger("DeathTrigger");
            anim.Play("death01", 0);

            float defaultY = 0.0f;
            Transform meshObject = targetSlowLoris.transform.Find("_MageAnimator/slowloris");
            Renderer rend = targetSlowLoris.transform.Find("_MageAnimator/slowloris/slow_loris").GetComponent<SkinnedMeshRenderer>();
            if (defaultY == 0.0f)
            {
                defaultY = meshObject.localPosition.y;
            }
            float bodyY = 0.0f;
            // The sequence spans 118 fixed-update steps. At step 80 an object from SpawnSystem is
            // placed at the loris, and during steps 70 to 109 the mesh sinks and dims.
            for (int i = 0; i < 118; ++i)
            {
                yield return new WaitForFixedUpdate();
                if (i == 80)
                {
                    var groundExplosion_instance = SpawnSystem.GetNextObject(1, true);
                    groundExplosion_instance.transform.position = targetSlowLoris.transform.position;
                }
                if (i >= 70 && i < 110)
                {
                    // The product is computed in integers before the float division. At i=70 it
                    // gives -4/23000, so the mesh rises slightly at steps 70 and 71; it is 0 at
                    // 72, and at i=100 it is 896/23000, about 0.039 per step, so the sinking
                    // speeds up.
                    bodyY = (i - 72) * (i - 68) / 23000.0f;
                    meshObject.localPosition = new Vector3(meshObject.localPosition.x, meshObject.localPosition.y - bodyY, meshObject.localPosition.z);
                    // Brightness is 1-(i/87-0.7): about 0.90 at i=70, falling to about 0.45 at
                    // i=109.
                    rend.material.SetFloat("_Brightness", 1.0f - ((float)i / 87.0f - 0.7f));
                }

            }
            // The loris is hidden only after all 118 steps.
            targetSlowLoris.SetActive(false);
        }




        public IEnumerator EndState()
        {
            TutorialGUI.instance.SetGUIState(TutorialGUI.GUIState.End);
            Container.Get<AchievementsManager>().ReportProgress(AchivementsNames.FurFighter, 100);
            // StopGame runs 100 frames after the End GUI state and the achievement report.
            for (int i = 0; i < 100; ++i) yield return null;
            StopGame();

            while (currentTutorialState == TutorialState.End) yield return 0;
        }
        #endregion

        #region MONO_BEHAVIOUR

        /// <summary>
        /// The arrow starts hidden; each state shows it only after choosing a target.
        /// </summary>
        void Awake()
        {
            localFrame = 0;
            tutorialArrow.gameObject.SetActive(false);
        }
        void Start()
        {
            // Starts the whole state chain; StartState runs up to its first yield inside this
            // call.
            SetTutorialState(TutorialState.Start);
        }

        private void FixedUpdate()
        {
            localFrame++;
        }

        /// <summary>
        /// Reads tutorialPlayer every frame; StartState sets it during Start, which runs before the
        /// first Update.
        /// </summary>
        private void Update()
        {
            Vector3 playerToDestination = arrowTargetPosition - tutorialPlayer.transform.position;
            // Atan2(z, x) in degrees minus 90 gives 0 for a target straight along +z and -90 for
            // one along +x; the result becomes the arrow's local z rotation.
            float angle = Mathf.Atan2(playerToDestination.z, playerToDestination.x) * Mathf.Rad2Deg - 90.0f;
            tutorialArrow.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
        }
        #endregion
        #region LOCALIZATION REFERENCES
        public void StopGame()
        {
            PhotonNetwork.Disconnect();

            DataHelper.GlobalData.IsFirstTutorial = false;
            DataHelper.GlobalData.IsTutorial = false;
            
            ScenesLoader.LoadScene(GameScenes.InitScene, false);
        }
        #endregion
        #region PHOTON
        public void SpawnPlayer(PlayerObject playerObj)
        {
        }
        #endregion
        #region EVENTS

        /// <summary>
        /// One entry point for all three move-to objectives. The current state decides which flag
        /// is set, and in any other state the call is ignored.
        /// </summary>
        public void ReachedMoveToObjective()
        {
            if(currentTutorialState == TutorialState.Movement)
            {
                movementObjectiveReached = true;
            }else if(currentTutorialState == TutorialState.SecondCheckpoint)
            {
                movementObjective2Reached = true;
            }else if(currentTutorialState == TutorialState.ThirdCheckpoint)
            {
                movementObjective3Reached = true;
            }
        }
        /// <summary>
        /// Sets the one flag shared by the BasicAbility, SpecialAbility, Powerup and SlowLoris
        /// steps; whichever of them is running consumes and clears it.
        /// </summary>
        public void DestroyedTargetDummyObjective()
        {
            targetDummyDestroyed = true;
        }
        public bool IsDummyDestroyed()
        {
            return targetDummyDestroyed;
        }
        /// <summary>
        /// Sets both the flag that PowerupState polls and the GUI's own flag.
        /// </summary>
        public void PickedUpPowerupBox()
        {
            powerupPickedup = true;
            TutorialGUI.instance.powerupPickedup = true;
        }
        #endregion
        #region SUBSCRIBE TO EVENTS

        /// <summary>
        /// Hands this manager's frame counter to the static frame lookups of PlayerInput and
        /// Ability. OnDisable removes the same handlers, so the statics stop calling a disabled
        /// manager.
        /// </summary>
        private void OnEnable()
        {
            PlayerInput.GetLocalFrameAction += GetLocalFrame;
            Ability.GetLocalFrameAction += GetLocalFrame;
            SubscribeEvents();
        }
        private void OnDisable()
        {
            PlayerInput.GetLocalFrameAction -= GetLocalFrame;
            Ability.GetLocalFrameAction -= GetLocalFrame;
            UnsubscribeEvents();
        }
        private void SubscribeEvents()
        {
            if(tutorialPlayer != null)
            {
            }           
        }
        private void UnsubscribeEvents()
        {
            if (tutorialPlayer != null)
            {
            }
        }
        private void PressedAbility01()
        {
            if(currentTutorialState == TutorialState.SpecialAbility)
            {
                ability01Selected = true;
                TutorialGUI.instance.specialAbilitySelected = true;
            }
        }
        private void PressedAbility02()
        {
            if(currentTutorialState == TutorialState.Powerup)
            {
                ability02Selected = true;
                TutorialGUI.instance.powerupSelected = true;
            }
        }
        #endregion

        #region Local player Instantiation
        public void SpawnTutorialPlayer()
        {
            var parameters = new object[] { AFKState.NONE };
            // Creates the player through Photon from the TutorialCharacters resource path at a
            // fixed spawn point, passing AFKState.NONE as instantiation data.
            GameObject tutorialPlayerObject = PhotonNetwork.Instantiate("TutorialCharacters/" + "_RedPandaTutorial", new Vector3(4.62f, 0.0f, -5.31f), Quaternion.identity, 0, parameters);

            tutorialPlayer = tutorialPlayerObject.GetComponent<PlayerStatus>().GetComponent<PlayerController>();

            // Parents the arrow GUI under the player's PlayerEffects child, 0.57 above it, so it
            // moves with the player.
            tutorialArrowGUI.transform.parent = tutorialPlayer.transform.Find("PlayerEffects");
            tutorialArrowGUI.transform.localPosition = new Vector3(0.0f, 0.57f, 0.0f);
            SubscribeEvents();
        }

        #endregion

        /// <summary>
        /// Jumps straight to a state by code: 10 Movement, 20 BasicAbility, 30 SpecialAbility, 40
        /// Powerup and 50 End; any other value does nothing. The coroutine that was running leaves
        /// its loop on its next frame.
        /// </summary>
        public void SetTestingTutorialState(int state)
        {
            switch (state)
            {
                case 10:
                    SetTutorialState(TutorialManager.TutorialState.Movement);
                    break;
                case 20:
                    SetTutorialState(TutorialManager.TutorialState.BasicAbility);
                    break;
                case 30:
                    SetTutorialState(TutorialManager.TutorialState.SpecialAbility);
                    break;
                case 40:
                    SetTutorialState(TutorialManager.TutorialState.Powerup);
                    break;
                case 50:
                    SetTutorialState(TutorialManager.TutorialState.End);
                    break;
            }
        }
    }
}
