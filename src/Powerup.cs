/*
 * Animates one powerup box and reports touches to PowerupManager. The first OnEnable only
 * initialises and deactivates the object, so it waits hidden until PowerupManager activates it.
 * Each later enable resets it to spawn stage 1, disables the collider and puts down pool object 3.
 * Update then moves through the stages: after 3.15 s the box appears and its "spawn" animation
 * runs until SetIdle is called, after which it rotates, bobs and pulses.
 */
using FurFight.Framework.Managers;
using FurFight.Framework.Services;
using FurFight.Gameplay.Abilities;
using UnityEngine;

public class Powerup : MonoBehaviour {
    [SerializeField] public Transform box;
    [SerializeField] public Transform shadow;
    private SpriteRenderer shadowSr;
    private Vector3 pos;
    private Renderer rend;
    private int frames;
    private float timer;
    private int spawn;
    private bool idle;
    private Animator anim;
    private PowerupManager powerupManager;
    /// <summary>
    /// -1 until PowerupManager.Start assigns the slot that OnTriggerEnter reports.
    /// </summary>
    public int powerupIndex = -1;

    [SerializeField] public float powerupRotationSpeed = 20;

    /// <summary>
    /// Any trigger contact is reported; PowerupManager decides whether it counts, and the tutorial
    /// hears only of a counted pickup.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        bool didPickup = powerupManager.PickedupPowerup(powerupIndex, other);
        if (didPickup && TutorialManager.instance != null) {
            TutorialManager.instance.PickedUpPowerupBox();
        }
    }

    public void Start() {
        powerupManager = Container.Get<PowerupManager>();
        if (rend == null) {
            Init();
        }
    }

    private void Init() {
        pos = box.localPosition;
        shadowSr = shadow.GetComponent<SpriteRenderer>();
        rend = transform.Find("Box/RenderCube").GetComponent<MeshRenderer>();
        anim = GetComponent<Animator>();

        box.gameObject.SetActive(false);
        shadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// OnEnable runs before Start, so on the first enable rend is still null and Init runs here;
    /// Start's own null check then skips it.
    /// </summary>
    private void OnEnable() {
        if (rend != null) {
            OnEnableInit();
        } else {
            Init();
            gameObject.SetActive(false);
        }
    }

    private void OnEnableInit() {
        box.gameObject.SetActive(false);
        shadow.gameObject.SetActive(false);

        // The collider stays off until something calls EnableCollider.
        DisableCollider();

        // Spawn poof
        var powerupNearCloud_instance = SpawnSystem.GetNextObject(3, true);
        powerupNearCloud_instance.transform.position = new Vector3(transform.position.x, 0.05f, transform.position.z);

        box.localPosition = new Vector3(box.localPosition.x, -1, box.localPosition.z);
        anim.enabled = false;

        shadow.position = new Vector3(shadow.position.x, -3f, shadow.position.z);
        shadow.gameObject.SetActive(false);

        timer = 0;
        idle = false;
        spawn = 1;
    }

    /// <summary>
    /// spawn stages: 1 waits 3.15 s, 2 plays the animation, 3 is set by SetIdle and switches to
    /// idle, 4 means idle is running.
    /// </summary>
    private void Update() {
        if (idle) {
            timer += Time.deltaTime;
            float emmissive = Mathf.Sin((timer * 4) + Mathf.PI) / 8.8f;
            float shad = Mathf.Sin(timer * 3f);

            transform.Rotate(new Vector3(0, powerupRotationSpeed * Time.deltaTime, 0));
            // Bobs the box ±0.125 around y 0, while the shadow's scale swings between 0.9 and 1.1
            // and its alpha between about 0.50 and 0.66.
            box.localPosition = new Vector3(pos.x, 0 + (Mathf.Sin(timer * (-3)) / 8), pos.z);
            shadow.localScale = new Vector3(1 + (shad / 10), 1 + (shad / 10));
            shadowSr.color = new Color(1, 1, 1, 0.58f + (shad / 12));

            // The material color, between about 0.76 and 0.98 grey, is rewritten only every fifth
            // frame.
            if (frames % 5 == 0) {
                rend.material.SetColor("_Color", new Color(0.87f + emmissive, 0.87f + emmissive, 0.87f + emmissive, 1f));
            }

            frames++;
        } else {
            if (spawn == 1) {
                box.gameObject.SetActive(false);
                shadow.gameObject.SetActive(false);

                shadow.position = new Vector3(shadow.position.x, -3, shadow.position.z);
                timer += Time.deltaTime;

                // timer was reset to 0 on enable, so the box stays hidden for 3.15 s after
                // activation.
                if (timer > 3.15f) {
                    box.gameObject.SetActive(true);
                    rend.material.SetColor("_Color", new Color(1, 1, 1, 1f));
                    rend.material.SetColor("_Color", new Color(0.9f, 0.9f, 0.9f, 1f));
                    anim.enabled = true;
                    anim.SetTrigger("spawn");
                    spawn = 2;
                    timer = 0;
                }
            } else if (spawn == 2) {
                shadow.gameObject.SetActive(false);
            } else if (spawn == 3) {
                timer = 0;
                idle = true;
                anim.Stop();
                spawn = 4;
            }
        }
    }

    /// <summary>
    /// Clears the box and shadow rotations and moves Update from stage 2 to stage 3.
    /// </summary>
    public void SetIdle() {
        box.transform.localRotation = Quaternion.identity;
        shadow.transform.localRotation = Quaternion.identity;
        spawn = 3;
    }

    //Spawn powerup poof on pickup
    private void PowerupPoof() {
        var powerupPickup = SpawnSystem.GetNextObject(4, true);
        powerupPickup.transform.position = new Vector3(transform.position.x, transform.position.y + 0.15f, transform.position.z);
    }

    public void DisableCollider() {
        GetComponent<SphereCollider>().enabled = false;
    }

    public void EnableCollider() {
        GetComponent<SphereCollider>().enabled = true;
    }

    /// <summary>
    /// Matches the enum names exactly; any other string, including null, yields FrostNova.
    /// </summary>
    public static AbilityTypes ToEnum(string powerup) {
        if (powerup == AbilityTypes.FrostNova.ToString()) {
            return AbilityTypes.FrostNova;
        }

        if (powerup == AbilityTypes.HealthPack.ToString()) {
            return AbilityTypes.HealthPack;
        }

        if (powerup == AbilityTypes.QuadDamage.ToString()) {
            return AbilityTypes.QuadDamage;
        }

        if (powerup == AbilityTypes.Shield.ToString()) {
            return AbilityTypes.Shield;
        }

        return AbilityTypes.FrostNova;
    }
}
