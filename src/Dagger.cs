/*
 * Sets up a dash attack. It loads level-1 values, attaches a weapon trail to the model's
 * right-hand weapon bone, spreads ray angles across a fan and queues wait, sound, animation and
 * charge steps. ServerTrigger sends an RPC to all clients; there RpcTrigger20 calls Trigger and
 * then runs ShowTrail, which lights the trail for 0.48 s. HitEffect is handed to the charge step
 * and rolls damage for each hit.
 */
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;
using MeltaRa.Effects.Trails;
using System.Collections;
using System.Linq;
using UnityEngine;
using UDB = ValviLix.UnityDatabase.UDB;

public class Dagger : Ability
{
    [SerializeField] private string[] _soundEffects;
    [SerializeField] public GameObject weaponTrailPrefab;
    [HideInInspector] public GameObject weaponTrail;
    [HideInInspector] public GameObject weaponTrailGlow;

    [SerializeField] private float dashRange;
    [SerializeField] private float dashVelocity;

    [SerializeField] private float minDamage;
    [SerializeField] private float maxDamage;

    [SerializeField] private float abilityRange;

    [SerializeField] private int numberOfRaycasts;
    [SerializeField] private float angle;

    private float[] raycastAngles;


    void Start()
    {
        _abilityOwnerStatus = GetComponent<PlayerStatus>();

        _soundEffects = new string[] { "event:/characters/rogue/basic" };

        // Unlike the teleport setup, every client reads the table, not only the owner.
        int abilityLevel = 1;
        var table = UDB.RuntimeInstance.GetTable<DaggerRecord>();

        DaggerRecord daggerRecord = table.Records.FirstOrDefault(p => p.Level == abilityLevel);
        if (daggerRecord != null)
        {
            minDamage = daggerRecord.DamageMin;
            maxDamage = daggerRecord.DamageMax;
            cooldown = daggerRecord.Cooldown;
            dashRange = daggerRecord.DashRange;
            dashVelocity = daggerRecord.DashVelocity;
            abilityRange = daggerRecord.AbilityRange;
        }

        triggerFrame = -1000;

        // numberOfRaycasts comes only from the inspector. A value of 0 throws at the end
        // assignments below, and a value of 1 leaves the single entry at angle/2.
        raycastAngles = new float[numberOfRaycasts];

        weaponTrail = Instantiate(weaponTrailPrefab, Vector3.zero, Quaternion.identity);
        weaponTrail.GetComponent<SmoothTrail>().Emit = false;

        Transform weapon = null;

        // If Find returns null or the bone has no child, the exception is caught and weapon stays
        // null. The trail then stays unparented at the origin and never gets a glow.
        try
        {
            weapon = transform.Find("redpanda/rig/DEF-spine1/DEF-spine2/DEF-spine3/DEF-shoulder.R/DEF-upper_arm.R/DEF-forearm.R/DEF-hand.R/DEF-weapon.R").GetChild(0);
        }
        catch (System.Exception)
        {
            Debug.LogWarning("Weapon cannot be found on Red Panda.");
        }

        if (weapon != null)
        {
            Bounds weaponBounds = weapon.GetComponent<MeshFilter>().mesh.bounds;
            weaponTrail.transform.SetParent(weapon);
            // Half the mesh bounds on x and y offsets the trail into the weapon's local space.
            weaponTrail.transform.localPosition = new Vector3(weaponBounds.size.x/2, weaponBounds.size.y/2, 0);
            weaponTrail.GetComponent<WeaponTrailVisuals>().SetTrailVisuals(0.6f, 0.75f);
            try
            {
                // GetChild(0) throws when the trail prefab has no children, which leaves
                // weaponTrailGlow null.
                weaponTrailGlow = weaponTrail.transform.GetChild(0).gameObject;
            }
            catch (System.Exception)
            {
                Debug.LogWarning("Glow particle system not found on weapon trail.");
            }
            if (weaponTrailGlow != null) weaponTrailGlow.SetActive(false);
        }

        // Only the inner entries are filled here. With 5 rays and an angle of 60 the step is 15,
        // giving indices 1 to 3 the values 15, 0 and -15. The ends then become -30 and 30.
        for (int iter = 0; iter < numberOfRaycasts - 2; ++iter)
            raycastAngles[iter + 1] = angle / 2f - (iter + 1) * (angle / (numberOfRaycasts - 1));

        raycastAngles[0] = -angle / 2f;
        raycastAngles[numberOfRaycasts - 1] = angle / 2f;

        if (photonView.isMine)
        {
            abilityComponents.Add(WaitAC(FurFight.Framework.Constans.GameConstants.ABILITY_INPUT_DELAY));
        }

        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("AttackTrigger"));
        // ChargeAC receives the array already filled, and dashRange plus dashVelocity as loaded
        // above.
        abilityComponents.Add(ChargeAC(raycastAngles, dashRange, dashVelocity, HitEffect));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void HitEffect(IDamagable hitStatus)
    {
        float dealtDamage = Random.Range(minDamage, maxDamage);
        hitStatus.DoDamage(dealtDamage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId, _abilityOwnerStatus);
    }

    private void ScreenEffectTrigger()
    {
        CameraController.instance.ShakeCamera(0.25f, 0, -0.27f, transform.rotation);
    }

    IEnumerator ShowTrail()
    {
        weaponTrail.GetComponent<SmoothTrail>().Emit = true;
        if (weaponTrailGlow != null) weaponTrailGlow.SetActive(true);
        // Emission and glow stay on for 0.48 s, then both are switched off.
        yield return new WaitForSeconds(0.48f);
        weaponTrail.GetComponent<SmoothTrail>().Emit = false;
        if (weaponTrailGlow != null) weaponTrailGlow.SetActive(false);
    }

    public override void ShowAimer(float aimX, float aimY)
    {
        // The line aimer is drawn one unit longer than the dash range.
        AimerGUI.instance.LineAimer(transform.localPosition, aimX, aimY, dashRange + 1, 10, cooldownShare);
    }

    void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        photonView.RPC(FurFight.Framework.Constans.RPCMethods.RpcTrigger20.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger20(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);

        // Each call starts its own ShowTrail. If a second cast comes within 0.48 s, the first
        // coroutine turns emission off on its own timer.
        if (weaponTrail != null) StartCoroutine(ShowTrail());
    }
}
