/*
 * Shows aiming guides and a movement arrow on a canvas that follows the player. While this
 * component is enabled, PlayerMovement's static events move the canvas and turn the arrow. Callers
 * draw a guide by calling ConeAimer, LineAimer or CircleAimer with a position, aim direction,
 * range, shape size and a cooldown share that scales the fill. LineAimer draws with the same
 * images as ConeAimer, so HideConeAimer hides either one.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimerGUI : MonoBehaviour {
    /// <summary>
    /// Cached by the instance getter; stays null until the first lookup finds an AimerGUI in the
    /// scene.
    /// </summary>
    private static AimerGUI _instance;

    private Canvas _aimerCanvas;
    private RectTransform _coneAimer;
    private Image _coneFill;
    private Image _coneOutlineLeft;
    private Image _coneOutlineRight;
    private Image _coneOutlineArc;
    private RectTransform _circleAimer;
    private Image _circleFill;
    private Image _circleOutline;
    private RectTransform _movementIndicator;
    private Image _movementArrow;

    //Singleton
    public static AimerGUI instance {
        get {
            // Unity's == also reports a destroyed component as null, so the scene is searched
            // again once the cached one is destroyed; if none is found the getter returns null.
            if(_instance == null)
                _instance = FindObjectOfType(typeof(AimerGUI)) as AimerGUI;

            return _instance;
        }
    }

    private AimerGUI() {
    }

    private void OnEnable() {
        // Subscribing here and unsubscribing in OnDisable keeps the static events from calling
        // this object while it is inactive.
        PlayerMovement.UpdatePlayerMovementInputAction += MovementIndicator;
        PlayerMovement.UpdatePlayerPositionAction += SetCanvasPos;
    }

    private void OnDisable() {
        PlayerMovement.UpdatePlayerMovementInputAction -= MovementIndicator;
        PlayerMovement.UpdatePlayerPositionAction -= SetCanvasPos;
    }

    void Awake() {
        // Every path must exist under this object: if Find returns null, GetComponent throws and
        // the fields after it stay unassigned.
        _aimerCanvas = transform.Find("Canvas").GetComponent<Canvas>();
        _coneAimer = transform.Find("Canvas/ConeAimer").GetComponent<RectTransform>();
        _coneFill = transform.Find("Canvas/ConeAimer/ConeFill").GetComponent<Image>();
        _coneOutlineLeft = transform.Find("Canvas/ConeAimer/ConeOutlineLeft").GetComponent<Image>();
        _coneOutlineRight = transform.Find("Canvas/ConeAimer/ConeOutlineRight").GetComponent<Image>();
        _coneOutlineArc = transform.Find("Canvas/ConeAimer/ConeOutlineArc").GetComponent<Image>();
        _circleAimer = transform.Find("Canvas/CircleAimer").GetComponent<RectTransform>();
        _circleFill = transform.Find("Canvas/CircleAimer/CircleFill").GetComponent<Image>();
        _circleOutline = transform.Find("Canvas/CircleAimer/CircleOutline").GetComponent<Image>();
        _movementIndicator = transform.Find("Canvas/MovementIndicator").GetComponent<RectTransform>();
        _movementArrow = transform.Find("Canvas/MovementIndicator/Arrow").GetComponent<Image>();
        // Both guides start hidden. The movement indicator is left as it is until
        // SetMovementIndicatorColor activates it.
        HideAllAimers();
    }

    void Start() {
        // Uses the Camera on the CameraController's object or one of its parents as the canvas
        // camera.
        _aimerCanvas.worldCamera = CameraController.instance.GetComponentInParent<Camera>();
    }

    public void HideAllAimers() {
        _coneAimer.gameObject.SetActive(false);
        _circleAimer.gameObject.SetActive(false);
    }

    public void HideCircleAimer() {
        _circleAimer.gameObject.SetActive(false);
    }

    public void HideConeAimer() {
        _coneAimer.gameObject.SetActive(false);
    }

    public void SetCanvasPos(Vector3 pos) {
        _aimerCanvas.transform.position = pos;
    }
    
    /// <summary>
    /// Worked case: aim (0,1) gives offsetAngle 90; with angle 60, the fill and arc turn to
    /// 90+30-90 = 30 degrees with fillAmount 60/360 ≈ 0.167, and the edge lines sit at 60 and 120
    /// degrees.
    /// </summary>
    public void ConeAimer(Vector3 pos, float aimX, float aimY, float maxRange, float angle, float cooldownShare) {
        SetCanvasPos(pos);
        _coneAimer.gameObject.SetActive(true);
        // The outline spans maxRange*2, and the fill is that span times cooldownShare. With
        // maxRange 3 and share 0.5, the fill scale is 3 against an arc of 6.05.
        float range = maxRange * 2;
        float offsetAngle = Mathf.Atan2(aimY, aimX) * Mathf.Rad2Deg;
        float dynamicAngle = offsetAngle + angle / 2 - 90;
        _coneFill.transform.localScale = new Vector3(range * cooldownShare, range * cooldownShare, 1f);
        _coneFill.transform.localEulerAngles = new Vector3(0f, 0f, dynamicAngle);
        _coneFill.fillAmount = angle / 360;
        // The arc is 0.05 larger than the full fill, so the outline still shows when cooldownShare
        // is 1.
        _coneOutlineArc.transform.localScale = new Vector3(range + 0.05f, range + 0.05f, 1);
        _coneOutlineArc.transform.localEulerAngles = new Vector3(0f, 0f, dynamicAngle);
        _coneOutlineArc.fillAmount = angle / 360;
        _coneOutlineLeft.transform.localScale = new Vector3(range, 1f, 1f);
        _coneOutlineLeft.transform.localEulerAngles = new Vector3(0f, 0f, offsetAngle - angle / 2);
        _coneOutlineRight.transform.localScale = new Vector3(range, 1f, 1f);
        _coneOutlineRight.transform.localEulerAngles = new Vector3(0f, 0f, offsetAngle + angle / 2);
    }
    
    public void CircleAimer(Vector3 pos, float aimX, float aimY, float maxRange, float circleSize, float cooldownShare) {
        SetCanvasPos(pos);
        _circleAimer.gameObject.SetActive(true);
        // The circle is placed along the aim vector scaled by range. Aim (0.5,0) with maxRange 4
        // puts it at (2,0,0).
        _circleAimer.transform.localPosition = new Vector3(aimX * maxRange, aimY * maxRange, 0f);
        _circleFill.transform.localScale = new Vector3(circleSize, circleSize, 1f);
        // Here cooldownShare sets the fill amount directly, not the scale as in the cone.
        _circleFill.fillAmount = cooldownShare;
        // The outline is only 0.01 wider than the fill.
        _circleOutline.transform.localScale = new Vector3(circleSize + 0.01f, circleSize + 0.01f, 1f);
    }
    
    public void LineAimer(Vector3 pos, float aimX, float aimY, float maxRange, float lineWidth, float cooldownShare) {
        SetCanvasPos(pos);
        _coneAimer.gameObject.SetActive(true);
        float range = maxRange * 2.0f;
        // The line is drawn as a narrow cone. Its angle shrinks as range grows: lineWidth 1 with
        // maxRange 5 gives 1 degree.
        float angle = 5 * lineWidth / maxRange;
        float offsetAngle = Mathf.Atan2(aimY, aimX) * Mathf.Rad2Deg;
        float dynamicAngle = offsetAngle + angle / 2 - 90;
        _coneFill.transform.localScale = new Vector3(range * cooldownShare, range * cooldownShare, 1f);
        _coneFill.transform.localEulerAngles = new Vector3(0f, 0f, dynamicAngle);
        _coneFill.fillAmount = angle / 360;
        _coneOutlineArc.transform.localScale = new Vector3(range + 0.05f, range + 0.05f, 1);
        _coneOutlineArc.transform.localEulerAngles = new Vector3(0f, 0f, dynamicAngle);
        _coneOutlineArc.fillAmount = angle / 360;
        _coneOutlineLeft.transform.localScale = new Vector3(range, 1f, 1f);
        _coneOutlineLeft.transform.localEulerAngles = new Vector3(0f, 0f, offsetAngle - angle / 2);
        _coneOutlineRight.transform.localScale = new Vector3(range, 1f, 1f);
        _coneOutlineRight.transform.localEulerAngles = new Vector3(0f, 0f, offsetAngle + angle / 2);
    }

    public void MovementIndicator(Vector2 movementInput) {
        // The arguments are swapped to (x, y), so the angle is measured from +y toward +x. Input
        // (1,0) gives 90 and a z rotation of -90, input (0,1) gives 0, and zero input also gives
        // 0.
        float offsetAngle = Mathf.Atan2(movementInput.x, movementInput.y) * Mathf.Rad2Deg;
        _movementIndicator.transform.localEulerAngles = new Vector3(0f, 0f, -offsetAngle);
    }
    
    public void SetMovementIndicatorColor(Color color) {
        _movementIndicator.gameObject.SetActive(true);
        _movementArrow.color = color;
    }

    public void DeactivateAimers() {
        // Deactivating the object fires OnDisable and drops the event subscriptions.
        // ActivateAimers restores them through OnEnable.
        gameObject.SetActive(false);
    }

    public void ActivateAimers() {
        gameObject.SetActive(true);
    }
}
