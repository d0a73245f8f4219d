/*
 * Draws four on-screen joystick controls and moves them to follow touch input: movement, aiming, a
 * base ability and a special ability. PlayerInput drives it through static delegates. It reports
 * touch positions with UpdateInput, binds a control to an input slot with FolowInput/UnfolowInput,
 * and reads control centres and layout values back. PlayerAbilities and PlayerMovement push
 * cooldowns, icons and directions in. Per-control state lives in the GUIControls array, and
 * LateUpdate eases each container toward its target every frame. Start must have built that array
 * before any handler that indexes it runs.
 */
using FurFight.Gameplay.Abilities;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace FurFight.GUI.Viewers
{
    public class VirtualJoystickViewer : BaseViewer
    {
        /// <summary>
        /// Per-control state. folowId is -1 when the control rests at defaultPosition; otherwise it
        /// indexes into inputs and inputSnaps.
        /// </summary>
        private struct GUIControl
        {
            public int positionId;
            public int folowId;

            public RectTransform GUIContainer;
            public RectTransform GUIArrow;
            public RectTransform GUIStick;

            public float cooldown;

            public Vector2 targetPos;
            public Vector2 defaultPosition;
            public Vector2 defaultStickSize;
        }

        /// <summary>
        /// Leash length in reference-space units. The control's target moves only once the input
        /// gets farther than this from it.
        /// </summary>
        [SerializeField] private float folowDistance;
        /// <summary>
        /// Lerp factor applied each LateUpdate. At 0.5 the remaining gap halves every frame, so
        /// easing speed depends on frame rate.
        /// </summary>
        [SerializeField] private float folowSpeed = 0.5f;

        [Header("Movement")]
        [SerializeField] private RectTransform movement;
        [SerializeField] private RectTransform movementStick;

        [Header("Aiming")]
        [SerializeField] private RectTransform aiming;
        [SerializeField] private RectTransform aimingStick;
        [SerializeField] private RectTransform aimingDirectionArrow;

        [Header("Base ability")]
        [SerializeField] private RectTransform ability01;
        [SerializeField] private RectTransform ability01Stick;
        [SerializeField] private RectTransform ability01directionArrow;

        [Header("Special ability")]
        [SerializeField] private RectTransform ability02;
        [SerializeField] private RectTransform ability02Stick;

        /// <summary>
        /// GUIControl is a struct, so the copies stored in GUIControls are separate from these
        /// fields. Later writes to the array do not reach them. They are still read for their
        /// shared RectTransform references.
        /// </summary>
        private GUIControl movementControl = new GUIControl();
        private GUIControl aimingControl = new GUIControl();
        private GUIControl ability01Control = new GUIControl();
        private GUIControl ability02Control = new GUIControl();

        /// <summary>
        /// Index order is fixed: 0 movement, 1 aiming, 2 base ability, 3 special ability. Event
        /// handlers address controls by these indices.
        /// </summary>
        private GUIControl[] GUIControls;

        private Image _statusPanelBasicCooldown;
        private Image _statusPanelSpecialCooldown;
        
        /// <summary>
        /// Three input slots written by UpdateInput, so any folowId in use must be 0 to 2.
        /// </summary>
        private Vector2[] inputs;
        private bool[] inputSnaps;
        
        /// <summary>
        /// Awake runs before OnEnable, so the input arrays exist before UpdateInput is subscribed.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            inputs = new Vector2[3];
            inputSnaps = new bool[3];
        }
        /// <summary>
        /// All handlers are attached to static events. OnDisable removes each one so a disabled or
        /// destroyed viewer stops receiving calls.
        /// </summary>
        private void OnEnable()
        {
            PlayerAbilities.UpdateCooldownAction +=  UpdateCooldown;
            PlayerAbilities.ShowPowerupSpriteAction += ShowAbility02Sprite;
            PlayerAbilities.HidePowerupSpriteAction += HideAbility02Sprite;
            PlayerAbilities.ShowSpecialSpriteAction += SetSpecialAttackIcon;
            PlayerAbilities.ShowBasicSpriteAction += SetBasicAttackIcon;
            PlayerMovement.UpdatePlayerDirectionAction += OnUpdatePlayerDirection;
            PlayerMovement.UpdatePlayerMovementInputAction += UpdateMovementControlDirection;

            // These delegates let PlayerInput pull values from this viewer: a layout array,
            // control centres in screen pixels, and binding commands.
            PlayerInput.GetGUIInitializationValuesAction += GetGUIInitializationValues;
            PlayerInput.GetGUIMovementCenterAction += GetMovementGUICenter;
            PlayerInput.GetGUIBasicCenterAction += GetBasicGUICenter;
            PlayerInput.GetGUISpecialCenterAction += GetSpecialGUICenter;
            PlayerInput.GUIFolowInputAction += FolowInput;
            PlayerInput.GUIUnfolowInputAction += UnfolowInput;
            PlayerInput.GUIUpdateInputAction += UpdateInput;
        }

        private void OnDisable()
        {
            PlayerAbilities.UpdateCooldownAction -= UpdateCooldown;
            PlayerAbilities.ShowPowerupSpriteAction -= ShowAbility02Sprite;
            PlayerAbilities.HidePowerupSpriteAction -= HideAbility02Sprite;
            PlayerAbilities.ShowSpecialSpriteAction -= SetSpecialAttackIcon;
            PlayerAbilities.ShowBasicSpriteAction -= SetBasicAttackIcon;
            PlayerMovement.UpdatePlayerDirectionAction -= OnUpdatePlayerDirection;
            PlayerMovement.UpdatePlayerMovementInputAction -= UpdateMovementControlDirection;

            PlayerInput.GetGUIInitializationValuesAction -= GetGUIInitializationValues;
            PlayerInput.GetGUIMovementCenterAction -= GetMovementGUICenter;
            PlayerInput.GetGUIBasicCenterAction -= GetBasicGUICenter;
            PlayerInput.GetGUISpecialCenterAction -= GetSpecialGUICenter;
            PlayerInput.GUIFolowInputAction -= FolowInput;
            PlayerInput.GUIUnfolowInputAction -= UnfolowInput;
            PlayerInput.GUIUpdateInputAction -= UpdateInput;
        }

        private void Start()
        {
            // Until this runs, any subscribed handler that indexes GUIControls would find it null.
            GUIControls = new GUIControl[4];

            movementControl = new GUIControl();
            movementControl.GUIContainer = movement;
            movementControl.GUIStick = movementStick;
            // Takes the editor-placed local position as the rest position. The z component is
            // dropped on conversion to Vector2.
            movementControl.defaultPosition = movementControl.GUIContainer.localPosition;
            // The stick's size is kept so UpdateArrowDirection can place arrows relative to it.
            movementControl.defaultStickSize = movementControl.GUIStick.rect.size;
            GUIControls[0] = movementControl;

            aimingControl = new GUIControl();
            aimingControl.GUIContainer = aiming;
            aimingControl.GUIStick = aimingStick;
            aimingControl.GUIArrow = aimingDirectionArrow;
            aimingControl.defaultPosition = aimingControl.GUIContainer.localPosition;
            aimingControl.defaultStickSize = aimingControl.GUIStick.rect.size;
            GUIControls[1] = aimingControl;

            ability01Control = new GUIControl();
            ability01Control.GUIContainer = ability01;
            ability01Control.GUIStick = ability01Stick;
            ability01Control.GUIArrow = ability01directionArrow; 
            ability01Control.defaultPosition = ability01Control.GUIContainer.localPosition;
            ability01Control.defaultStickSize = ability01Control.GUIStick.rect.size;
            GUIControls[2] = ability01Control;

            ability02Control = new GUIControl();
            ability02Control.GUIContainer = ability02;
            ability02Control.GUIStick = ability02Stick;
            ability02Control.defaultPosition = ability02Control.GUIContainer.localPosition;
            ability02Control.defaultStickSize = ability02Control.GUIStick.rect.size;
            GUIControls[3] = ability02Control;

            // Required because a new GUIControl has folowId 0. Without this call every control
            // would follow input slot 0 instead of resting.
            ResetDefaults();
        }

        private void LateUpdate()
        {
            for (int i = 0; i < GUIControls.Length; i++)
            {
                // An unbound control is pulled back toward its rest position.
                if (GUIControls[i].folowId == -1) GUIControls[i].targetPos = GUIControls[i].defaultPosition;
                else
                {
                    // A snap places the container on the input at once and then clears the flag,
                    // so only one frame snaps.
                    if (inputSnaps[GUIControls[i].folowId])
                    {
                        GUIControls[i].targetPos = inputs[GUIControls[i].folowId];
                        GUIControls[i].GUIContainer.localPosition = GUIControls[i].targetPos;
                        inputSnaps[GUIControls[i].folowId] = false;
                    }
                    else
                    {
                        // Leash step. With folowDistance 100 and the input 150 away, the target
                        // moves (150-100)/150 = 1/3 of the gap and ends exactly 100 from the
                        // input. dist exceeds folowDistance, so it is non-zero whenever
                        // folowDistance is not negative.
                        var dist = Vector2.Distance(inputs[GUIControls[i].folowId], GUIControls[i].targetPos);
                        if (dist > folowDistance)
                        {
                            GUIControls[i].targetPos = GUIControls[i].targetPos + ((dist - folowDistance) / dist) * (inputs[GUIControls[i].folowId] - GUIControls[i].targetPos);
                        }
                    }
                }                
                // After a snap the container already sits on targetPos, so this Lerp leaves it
                // there.
                GUIControls[i].GUIContainer.localPosition = Vector2.Lerp(GUIControls[i].GUIContainer.localPosition, GUIControls[i].targetPos, folowSpeed);
                // Shows cooldown as the fill of the first Image under the stick, inactive ones
                // included. It starts at 1 from ResetDefaults.
                GUIControls[i].GUIStick.GetComponentInChildren<Image>(true).fillAmount = GUIControls[i].cooldown; 
            }
        }

        private void ResetDefaults()
        {
            for (int i = 0; i< GUIControls.Length; i++)
            {
                GUIControls[i].positionId = i;
                GUIControls[i].folowId = -1;
                GUIControls[i].targetPos = GUIControls[i].defaultPosition;
                GUIControls[i].cooldown = 1;
            }
        }

        /// <summary>
        /// controlId must be 0 to 3 and folowId 0 to 2. Neither is range-checked.
        /// </summary>
        private void FolowInput(int controlId, int folowId)
        {
            GUIControls[controlId].folowId = folowId;
        }

        private void UnfolowInput(int controlId)
        {
            GUIControls[controlId].folowId = -1;
        }
        private void UpdateInput(int inputId, Vector2 input, bool snap)
        {
            // Maps screen pixels to a 1920x1080 space centred on the origin. On a 1280x720 screen,
            // (640,360) becomes (0,0) and (1280,720) becomes (960,540).
            inputs[inputId] = new Vector2((input.x / Screen.width)*1920 - 960, (input.y / Screen.height) * 1080 - 540);
            inputSnaps[inputId] = snap;
        }

        private void SnapElement(int controlId, Vector2 input)
        {
            GUIControls[controlId].GUIContainer.localPosition = input;
        }

        private void UpdateCooldown(int controlId, float cooldown)
        {
            GUIControls[controlId].cooldown = cooldown;
        }

        /// <summary>
        /// The inverse of UpdateInput's mapping, applied to the target rather than the eased
        /// position. On 1280x720, a target of (0,0) returns (640,360).
        /// </summary>
        private Vector2 GetMovementGUICenter()
        {
            Debug.Log("get move center: " + new Vector2((GUIControls[0].targetPos.x + 960) * Screen.width / 1920, (GUIControls[0].targetPos.y + 540) * Screen.height / 1080));
            return new Vector2((GUIControls[0].targetPos.x + 960) * Screen.width / 1920, (GUIControls[0].targetPos.y + 540) * Screen.height / 1080);
        }
        /// <summary>
        /// Reads GUIControls[1], the aiming control.
        /// </summary>
        private Vector2 GetBasicGUICenter()
        {
            return new Vector2((GUIControls[1].targetPos.x + 960) * Screen.width / 1920, (GUIControls[1].targetPos.y + 540) * Screen.height / 1080);
        }
        /// <summary>
        /// Reads GUIControls[2], the base ability control.
        /// </summary>
        private Vector2 GetSpecialGUICenter()
        {
            return new Vector2((GUIControls[2].targetPos.x + 960) * Screen.width / 1920, (GUIControls[2].targetPos.y + 540) * Screen.height / 1080);
        }

        /// <summary>
        /// Flat layout of 13 values. [0] is the scale; then x, y and stick width for ability01 at
        /// [1..3], ability02 at [4..6], movement at [7..9] and aiming at [10..12]. Positions are
        /// world-space, unlike the local positions used elsewhere. Each Get*Data call builds a new
        /// array, three per control.
        /// </summary>
        private float[] GetGUIInitializationValues()
        {
            float[] values = new float[13];

            values[0] = GetMainCanvasScale();

            values[1] = GetGUIAbility01Data()[0];
            values[2] = GetGUIAbility01Data()[1];
            values[3] = GetGUIAbility01Data()[2];

            values[4] = GetGUIAbility02Data()[0];
            values[5] = GetGUIAbility02Data()[1];
            values[6] = GetGUIAbility02Data()[2];

            values[7] = GetGUIMovementData()[0];
            values[8] = GetGUIMovementData()[1];
            values[9] = GetGUIMovementData()[2];

            values[10] = GetGUIAimingData()[0];
            values[11] = GetGUIAimingData()[1];
            values[12] = GetGUIAimingData()[2];

            return values;
        }

        /// <summary>
        /// Always returns 1.
        /// </summary>
        private float GetMainCanvasScale()
        {
            return Vector3.one.x;
        }
        /// <summary>
        /// Reads through the field copy, but GUIContainer is a shared reference, so the position is
        /// the container's current one.
        /// </summary>
        private float[] GetGUIAimingData()
        {
            return new float[] { aimingControl.GUIContainer.position.x, aimingControl.GUIContainer.position.y, aimingControl.GUIStick.rect.width };
        }
        private float[] GetGUIMovementData()
        {
            return new float[] { movementControl.GUIContainer.position.x, movementControl.GUIContainer.position.y, movementControl.GUIStick.rect.width };
        }
        private float[] GetGUIAbility01Data()
        {
            return new float[] { ability01Control.GUIContainer.position.x, ability01Control.GUIContainer.position.y, ability01Control.GUIStick.rect.width };
        }
        private float[] GetGUIAbility02Data()
        {
            return new float[] { ability02Control.GUIContainer.position.x, ability02Control.GUIContainer.position.y, ability02Control.GUIStick.rect.width };
        }

        /// <summary>
        /// Sets the base ability stick's icon and activates the base ability, movement and aiming
        /// containers.
        /// </summary>
        private void SetSpecialAttackIcon(Sprite abilitySprite)
        {
            ability01Control.GUIStick.GetComponentInChildren<Image>().sprite = abilitySprite;
            ability01Control.GUIContainer.gameObject.SetActive(true);
            ability01Control.GUIContainer.gameObject.SetActive(true);
            movementControl.GUIContainer.gameObject.SetActive(true);
            aimingControl.GUIContainer.gameObject.SetActive(true);
        }
        
        private void SetBasicAttackIcon(Sprite abilitySprite)
        {
            aimingControl.GUIStick.GetComponentInChildren<Image>().sprite = abilitySprite;
            aimingControl.GUIContainer.gameObject.SetActive(true);
        }
        
        private void ShowAbility01Sprite(Sprite abilitySprite)
        {
            ability01Control.GUIStick.gameObject.SetActive(true);
            ability01Control.GUIStick.GetComponentInChildren<Image>().sprite = abilitySprite;
        }
        /// <summary>
        /// The stick is activated first because GetComponentInChildren without true skips inactive
        /// objects. The Image is then found and given the sprite.
        /// </summary>
        private void ShowAbility02Sprite(Sprite abilitySprite)
        {
            ability02Control.GUIStick.gameObject.SetActive(true);
            ability02Control.GUIStick.GetComponentInChildren<Image>().sprite = abilitySprite;
        }

        private void HideAbility01Sprite()
        {
            ability01Control.GUIStick.gameObject.SetActive(false);
        }
        private void HideAbility02Sprite()
        {
            ability02Control.GUIStick.gameObject.SetActive(false);
        }

        /// <summary>
        /// Points both the aiming arrow (1) and the base ability arrow (2) along the player's yaw.
        /// Controls 0 and 3 have no arrow assigned.
        /// </summary>
        private void OnUpdatePlayerDirection(float yawAngle)
        {
            UpdateArrowDirection(yawAngle, false, 1);
            UpdateArrowDirection(yawAngle, false, 2);
        }
        /// <summary>
        /// Rotates the arrow by -angle about Z and places it on a circle of radius 0.6 times the
        /// stick width. With a width of 200 the radius is 120: angle 0 gives (0,120) and 90 gives
        /// (120,0). Sin and cos already give a unit vector, so Normalize does not change its
        /// length.
        /// </summary>
        private void UpdateArrowDirection(float angle, bool isActive, int controlId)
        {
            GUIControls[controlId].GUIArrow.rotation = Quaternion.Euler(0, 0, -angle);
            Vector2 arrowPosition = new Vector2(Mathf.Sin((Mathf.PI / 180) * angle), Mathf.Cos((Mathf.PI / 180) * angle));
            arrowPosition.Normalize();
            arrowPosition *= (GUIControls[controlId].defaultStickSize.x * 0.6f);
            GUIControls[controlId].GUIArrow.anchoredPosition = arrowPosition;
        } 
        private void UpdateMovementControlDirection(Vector2 movementInput)
        {
            // Zero input sets 0 explicitly. Atan2(0,0) returns 0, so the formula below would give
            // -90 instead.
            if (movementInput == Vector2.zero)
            {
                GUIControls[0].GUIStick.rotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                // Atan2 measures from +x, so 90 is subtracted to make straight up the zero. Input
                // (0,1) gives 0 and input (1,0) gives -90.
                GUIControls[0].GUIStick.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(movementInput.y, movementInput.x) * Mathf.Rad2Deg - 90);
            }
        }
    }
}
