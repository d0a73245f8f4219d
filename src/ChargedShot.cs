/*
 * Sets up a fan of projectiles. Start reads level-1 stats, spreads numberOfProjectiles angles
 * across angle and pre-creates one inactive projectile per angle for ProjectileAC. A trigger is
 * sent by RPC to every client, where RpcTrigger1 runs Trigger; each hit calls AbilityEffect for
 * scaled random damage plus a stun.
 */
using System.Linq;
using UnityEngine;
using System;

using MeltaRa.Effects.Trails;
using FurFight.Framework.Constans;
using FurFight.Framework.Data.Records;

public class ChargedShot : Ability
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
    [SerializeField] float stunDuration;

    GameObject[] projectiles;
    float[] projectileAngles;

    void Start()
    {
        _abilityOwnerStatus = transform.GetComponent<PlayerStatus>();
        _soundEffects = new string[] { "event:/characters/archer/special" };

        int abilityLevel = 1;
        var records = ValviLix.UnityDatabase.UDB.RuntimeInstance.GetTable<ChargedShotRecord>().Records;
        // Angle, count and stun also come from the record, so the pool and angle arrays below must
        // be sized after this block; projectileWidth keeps its Inspector value.
        var chargedShotRecord = records.FirstOrDefault(p => p.Level == abilityLevel);
        if (chargedShotRecord != null)
        {
            minDamage = chargedShotRecord.DamageMin;
            maxDamage = chargedShotRecord.DamageMax;
            cooldown = chargedShotRecord.Cooldown;
            projectileVelocity = chargedShotRecord.ProjectileVelocity;
            projectileRange = chargedShotRecord.ProjectileRange;
            angle = chargedShotRecord.Angle;
            numberOfProjectiles = chargedShotRecord.NumberOfProjectiles;
            stunDuration = chargedShotRecord.StunDuration;
        }


        triggerFrame = -1000;

        projectiles = new GameObject[numberOfProjectiles];
        projectileAngles = new float[numberOfProjectiles];


        // With angle 30 and 4 projectiles the step is 10, giving -15, 5, -5, 15 in array order.
        for (int i = 0; i < projectiles.Length - 2; i++)
        {
            projectileAngles[i + 1] = angle / 2 - (i + 1) * (angle / (projectiles.Length - 1));
        }

        projectileAngles[0] = -angle / 2;
        projectileAngles[projectiles.Length - 1] = angle / 2;

        for (int i = 0; i < projectiles.Length; i++)
        {
            // The pool is built once here and hidden; this class creates no projectiles per shot.
            projectiles[i] = Instantiate(_projectilePrefab, Vector3.zero, Quaternion.identity);
            projectiles[i].SetActive(false);
        }

        if (photonView.isMine)
            abilityComponents.Add(WaitAC(GameConstants.ABILITY_INPUT_DELAY));

        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("AbilityTrigger"));
        abilityComponents.Add(ProjectileAC(projectiles, projectileAngles, projectileVelocity, projectileRange, projectileWidth, AbilityEffect));


        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(IDamagable hitStatus)
    {
        // The roll is scaled by the owner's dmgCoeficient, then the target is stopped for
        // stunDuration.
        var damage = UnityEngine.Random.Range(minDamage, maxDamage);
        hitStatus.DoDamage(damage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId, _abilityOwnerStatus);
        hitStatus.AddActionStop(stunDuration);
    }



    void ScreenEffectTrigger()
    {
        CameraController.instance.ShakeCamera(0.15f, 0f, 0.45f, transform.rotation);
    }


    public override void ShowAimer(float aimX, float aimY)
    {
        AimerGUI.instance.LineAimer(transform.localPosition, aimX, aimY, projectileRange, 10f, cooldownShare);
    }




    #region Multiplayer

    void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        // The enum string must equal RpcTrigger1, since PUN dispatches RPCs by method name.
        photonView.RPC(RPCMethods.RpcTrigger1.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger1(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);
    }

    #endregion
}
