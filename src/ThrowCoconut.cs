/*
 * Sets up a thrown area attack. It loads level-1 values, creates hidden projectile and explosion
 * objects, and queues wait, two sound, animation and throw steps. ServerTrigger sends an RPC to
 * all clients, and RpcTrigger10 calls Trigger. AbilityEffect is handed to the throw step and rolls
 * damage for each target hit.
 */
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;
using System.Linq;
using UnityEngine;
using UDB = ValviLix.UnityDatabase.UDB;

public class ThrowCoconut : Ability
{
    [SerializeField] private GameObject _projectilePrefab;
    [SerializeField] private GameObject _explosionPrefab;
    [SerializeField] private GameObject _handEffectPrefab;

    [SerializeField] private string[] _soundEffects;
    [SerializeField] private string[] _soundEffects2;

    [SerializeField] private float minDamage;
    [SerializeField] private float maxDamage;

    [SerializeField] private float throwRange;
    /// <summary>
    /// areaOfEffect is not in the table, so the inspector value sets both the throw step's area and
    /// the aimer's circle.
    /// </summary>
    [SerializeField] private float areaOfEffect;

    [SerializeField] private float delayTime;
    [SerializeField] private float airTime;

    private GameObject projectile;
    private GameObject explosion;
    private GameObject handEffect;


    void Start()
    {
        _abilityOwnerStatus = GetComponent<PlayerStatus>();

        _soundEffects = new string[] { "event:/characters/mage/basicthrow" };
        _soundEffects2 = new string[] { "event:/characters/mage/basicexplode" };

        int abilityLevel = 1;
        var table = UDB.RuntimeInstance.GetTable<ThrowCoconutRecord>();

        ThrowCoconutRecord record = table.Records.FirstOrDefault(p => p.Level == abilityLevel);
        if (record != null)
        {
            minDamage = record.DamageMin;
            maxDamage = record.DamageMax;
            cooldown = record.Cooldown;
            throwRange = record.ThrowRange;
            delayTime = record.DelayTime;
            airTime = record.AirTime;
        }

        projectile = Instantiate(_projectilePrefab, Vector3.zero, Quaternion.identity);
        projectile.SetActive(false);

        // The explosion copy keeps the prefab's rotation, while the projectile starts at identity.
        explosion = Instantiate(_explosionPrefab, Vector3.zero, _explosionPrefab.transform.rotation);
        explosion.SetActive(false);

        if (photonView.isMine)
        {
            abilityComponents.Add(WaitAC(FurFight.Framework.Constans.GameConstants.ABILITY_INPUT_DELAY));
        }
        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.6f));
        // The explosion sound step receives airTime as an extra argument, the same airTime passed
        // to ThrowAC.
        abilityComponents.Add(SoundEffectAC(_soundEffects2, 0.9f, airTime));
        abilityComponents.Add(AnimationTriggerAC("AttackTrigger"));
        // The hand-effect prefab is passed uninstantiated, unlike the projectile and explosion
        // copies made above.
        abilityComponents.Add(ThrowAC(projectile, explosion, _handEffectPrefab, throwRange, airTime, delayTime, areaOfEffect, AbilityEffect));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(IDamagable hitStatus)
    {
        float dealtDamage = Random.Range(minDamage, maxDamage);
        hitStatus.DoDamage(dealtDamage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId, _abilityOwnerStatus);
    }

    private void ScreenEffectTrigger()
    {
        // The shake direction follows the projectile's current rotation, not the caster's.
        CameraController.instance.ShakeCamera(0.65f, 0, 0.1f, projectile.transform.rotation);
    }

    public override void ShowAimer(float aimX, float aimY)
    {
        // Here the circle's second size is the area of effect, where the teleport aimer passes a
        // fixed 1.
        AimerGUI.instance.CircleAimer(transform.localPosition, aimX, aimY, throwRange, areaOfEffect, cooldownShare);
    }

    void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        photonView.RPC(FurFight.Framework.Constans.RPCMethods.RpcTrigger10.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger10(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);
    }
}
