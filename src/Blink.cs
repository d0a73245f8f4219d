/*
 * Sets up a teleport ability. The owning client loads level-1 tuning from the Blink table, and
 * every client builds two hidden reusable objects: an area effect and a vanish effect. Every
 * client also queues the ability's steps into abilityComponents. ServerTrigger sends an RPC to all
 * clients, where RpcTrigger11 plays the vanish effect at the caster's current spot and then calls
 * Trigger. AbilityEffect is handed to the area step to roll damage per hit, and the screen
 * delegate delays a camera raise and flash.
 */
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;
using System.Collections;
using System.Linq;
using UnityEngine;
using UDB = ValviLix.UnityDatabase.UDB;

public class Blink : Ability
{
    [SerializeField] public GameObject _aoePrefab;
    [SerializeField] public GameObject _disappearPrefab;

    [SerializeField] public string[] _soundEffects;

    [SerializeField] public float teleportRange;
    [SerializeField] public float minDamage;
    [SerializeField] public float maxDamage;

    [SerializeField] public float aoe;
    [SerializeField] public float aoeDuration;

    [HideInInspector] public GameObject aoeProjectile;
    [HideInInspector] public GameObject disappearProjectile;

    void Start()
    {
        // Only the owning client reads the table, so remote copies keep the serialized inspector
        // values for range, damage and area.
        if (photonView.isMine)
        {
            int abilityLevel = 1;
            var table = UDB.RuntimeInstance.GetTable<BlinkRecord>();

            // FirstOrDefault gives null when no row has Level 1, and then the serialized values
            // stay in place.
            BlinkRecord blinkRecord = table.Records.FirstOrDefault(p => p.Level == abilityLevel);
            if (blinkRecord != null)
            {
                minDamage = blinkRecord.DamageMin;
                maxDamage = blinkRecord.DamageMax;
                cooldown = blinkRecord.Cooldown;
                teleportRange = blinkRecord.TeleportRange;
                aoe = blinkRecord.Aoe;
                aoeDuration = blinkRecord.AoeDuration;
            }
        }

        _abilityOwnerStatus = GetComponent<PlayerStatus>();

        // This replaces any sound list set in the inspector.
        _soundEffects = new string[] { "event:/characters/mage/special" };

        triggerFrame = -1000;

        aoeProjectile = Instantiate(_aoePrefab, Vector3.zero,   Quaternion.identity);
        aoeProjectile.SetActive(false);

        disappearProjectile = Instantiate(_disappearPrefab, Vector3.zero, Quaternion.identity);
        disappearProjectile.SetActive(false);

        // Only the owner gets the 0.1 s wait step, so on remote clients the list starts with the
        // sound step.
        if (photonView.isMine)
        {
            abilityComponents.Add(WaitAC(0.1f));
        }

        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("AbilityTrigger"));
        abilityComponents.Add(CasttimeAC(0.15f));
        // Floats are passed by value, so TeleportAC and AoeAC keep the numbers they receive here,
        // and later edits to these fields do not reach them.
        abilityComponents.Add(TeleportAC(teleportRange));
        abilityComponents.Add(AoeAC(aoeProjectile, aoe, aoe, aoeDuration, AbilityEffect));
        abilityComponents.Add(CasttimeAC(0.15f));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(IDamagable hitStatus)
    {
        // The float Random.Range includes both ends. For example, 10 to 20 might roll 15.3, which
        // with a dmgCoeficient of 1.2 deals 18.36.
        float dealtDamage = Random.Range(minDamage, maxDamage);
        hitStatus.DoDamage(dealtDamage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId, _abilityOwnerStatus);
    }

    private void ScreenEffectTrigger()
    {
        // Stopping by name before restarting means a repeat cast restarts the countdown instead of
        // running two at once. This works because the coroutine is started with the string form.
        StopCoroutine("delayedScreenEffect");
        StartCoroutine("delayedScreenEffect");
    }

    IEnumerator delayedScreenEffect()
    {
        // The delay is 26 fixed-update steps, about 0.52 s at Unity's default fixed timestep of
        // 0.02 s.
        for (int i = 0; i < 26; ++i)
            yield return new WaitForFixedUpdate();
        CameraController.instance.RaiseCamera(0.45f, 0.26f);
        FlashEffectGUI.Instance.Activate(0.13f, 0.13f);
    }

    public override void ShowMaxRangeAimer()
    {
    }

    public override void ShowAimer(float aimX, float aimY)
    {
        AimerGUI.instance.CircleAimer(transform.position, aimX, aimY, teleportRange, 1, cooldownShare);
    }

    void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        photonView.RPC(FurFight.Framework.Constans.RPCMethods.RpcTrigger11.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger11(Vector3 pos, Vector3 aimDirection)
    {
        // The effect is placed where the caster stands before Trigger moves it, at a fixed height
        // of 0.75.
        disappearProjectile.transform.position = new Vector3(transform.position.x, 0.75f, transform.position.z);
        // Turning the object off and then on fires OnDisable and OnEnable, so the effect restarts
        // even if the previous cast left it active.
        disappearProjectile.SetActive(false);
        disappearProjectile.SetActive(true);

        Trigger(pos, aimDirection);
    }
}
