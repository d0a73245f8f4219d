/*
 * Sets up a multi-arrow shot with the same fan-and-pool pattern as ChargedShot, but driven by
 * MultiShotRecord, the attack animation and no stun. ProjectileEffect is the hit callback and
 * applies random damage scaled by the owner's coefficient. Triggers go out by RPC to all clients,
 * and each of them runs Trigger.
 */
using System.Linq;
using UnityEngine;
using System;

using FurFight.Framework.Constans;
using FurFight.Framework.Data.Records;

public class MultiShot : Ability
{
    [SerializeField] GameObject _projectilePrefab;
    [SerializeField] string[] _soundEffects;

    [SerializeField] float minDamage;
    [SerializeField] float maxDamage;

    [SerializeField] float projectileVelocity;
    [SerializeField] float projectileRange;

    [SerializeField] int numberOfProjectiles;
    [SerializeField] float angle;
    [SerializeField] float projectileWidth;

    GameObject[] projectiles;
    float[] projectileAngles;

    void Start()
    {
        _abilityOwnerStatus = transform.GetComponent<PlayerStatus>();
        _soundEffects = new string[] { "event:/characters/archer/basic" };

        int abilityLevel = 1;
        var records = ValviLix.UnityDatabase.UDB.RuntimeInstance.GetTable<MultiShotRecord>().Records;
        // Only a Level 1 record is applied; without one, every stat keeps its Inspector value.
        var multiShotRecord = records.FirstOrDefault( p => p.Level == abilityLevel);
        if (multiShotRecord != null)
        {
            minDamage = multiShotRecord.DamageMin;
            maxDamage = multiShotRecord.DamageMax;
            cooldown = multiShotRecord.Cooldown;
            projectileVelocity = multiShotRecord.ProjectileVelocity;
            projectileRange = multiShotRecord.ProjectileRange;
            angle = multiShotRecord.Angle;
            numberOfProjectiles = multiShotRecord.NumberOfProjectiles;
        }


        triggerFrame = -1000;

        // Both arrays are sized from numberOfProjectiles after the record may have replaced it.
        projectiles = new GameObject[numberOfProjectiles];
        projectileAngles = new float[numberOfProjectiles];


        // With angle 40 and 3 projectiles the step is 20, so the single inner slot gets 0 and the
        // ends get -20 and 20.
        for (int i = 0; i < projectiles.Length - 2; i++)
        {
            projectileAngles[i + 1] = angle / 2 - (i + 1) * (angle / (projectiles.Length - 1));
        }

        projectileAngles[0] = -angle / 2;
        projectileAngles[projectiles.Length - 1] = angle / 2;

        for (int i = 0; i < projectiles.Length; i++)
        {
            projectiles[i] = Instantiate(_projectilePrefab, Vector3.zero, Quaternion.identity);
            projectiles[i].SetActive(false);
        }

        if (photonView.isMine)
            abilityComponents.Add(WaitAC(GameConstants.ABILITY_INPUT_DELAY));

        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("AttackTrigger"));
        abilityComponents.Add(ProjectileAC(projectiles, projectileAngles, projectileVelocity, projectileRange, projectileWidth, ProjectileEffect));


        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void ProjectileEffect(IDamagable hitStatus)
    {
        // A roll of 8 between 5 and 10 with dmgCoeficient 1.5 deals 12.
        var damage = UnityEngine.Random.Range(minDamage, maxDamage);
        hitStatus.DoDamage(damage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId, _abilityOwnerStatus);
    }

    void ScreenEffectTrigger()
    {
        CameraController.instance.ShakeCamera(0.2f, 0f, 0.22f, transform.rotation);
    }

    public override void ShowAimer(float aimX, float aimY)
    {
        // The cone aimer uses the same angle and projectileRange as the shot, so it shows the
        // spread that is fired.
        AimerGUI.instance.ConeAimer(transform.localPosition, aimX, aimY, projectileRange, angle, cooldownShare);
    }




    #region Multiplayer

    void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        // RpcTrigger0's name must match the enum string for PUN to dispatch it.
        photonView.RPC(RPCMethods.RpcTrigger0.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger0(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);
    }

    #endregion
}
