/*
 * Sets up a thrown spread of projectiles. It loads level-1 values, spreads per-projectile angles
 * across the cone, creates one hidden object per projectile and queues wait, sound, animation and
 * projectile steps. ServerTrigger sends an RPC to all clients, and RpcTrigger21 calls Trigger.
 * AbilityEffect is handed to the projectile step and deals rolled damage plus a speed debuff for
 * each hit.
 */
using System.Linq;
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;
using UnityEngine;
using UDB = ValviLix.UnityDatabase.UDB;

public class FanOfKnives : Ability
{
    [SerializeField] private GameObject _projectilePrefab;

    [SerializeField] private string[] _soundEffects;

    [SerializeField] private float minDamage;
    [SerializeField] private float maxDamage;

    [SerializeField] private float projectileVelocity;
    [SerializeField] private float projectileRange;
    [SerializeField] private int numberOfProjectiles;
    [SerializeField] private float angle;
    [SerializeField] private float projectileWidth;

    private GameObject[] projectiles;
    private float[] projectileAngles;


    void Start()
    {
        _abilityOwnerStatus = GetComponent<PlayerStatus>();

        _soundEffects = new string[] { "event:/characters/rogue/special" };

        int abilityLevel = 1;
        var table = UDB.RuntimeInstance.GetTable<FanOfKnivesRecord>();

        FanOfKnivesRecord fanOfKnivesRecord = table.Records.FirstOrDefault(p => p.Level == abilityLevel);
        if (fanOfKnivesRecord != null)
        {
            minDamage = fanOfKnivesRecord.DamageMin;
            maxDamage = fanOfKnivesRecord.DamageMax;
            cooldown = fanOfKnivesRecord.Cooldown;
            projectileVelocity = fanOfKnivesRecord.ProjectileVelocity;
            projectileRange = fanOfKnivesRecord.ProjectileRange;
            angle = fanOfKnivesRecord.Angle;
            // The cast truncates toward zero, so a stored 4.9 gives 4 projectiles.
            numberOfProjectiles = (int)fanOfKnivesRecord.NumberOfProjectiles;
        }

        triggerFrame = -1000;

        // Both arrays share the projectile count. The count must be at least 1 or the end
        // assignments below throw, and at least 2 for the two edges to differ.
        projectiles = new GameObject[numberOfProjectiles];
        projectileAngles = new float[numberOfProjectiles];

        // With 3 projectiles and an angle of 40 the step is 20. Index 1 gets 20 - 20 = 0, then the
        // ends become -20 and 20.
        for (int iter = 0; iter < projectiles.Length - 2; ++iter)
            projectileAngles[iter + 1] = angle / 2f - (iter + 1) * (angle / (projectiles.Length - 1));

        projectileAngles[0] = -angle / 2f;
        projectileAngles[projectiles.Length - 1] = angle / 2f;

        // One object is created up front for each projectile and kept hidden. The same array is
        // passed to ProjectileAC.
        for (int i = 0; i < projectiles.Length; ++i)
        {
            projectiles[i] = Instantiate(_projectilePrefab, Vector3.zero, Quaternion.identity);
            projectiles[i].SetActive(false);
        }

        if (photonView.isMine)
        {
            abilityComponents.Add(WaitAC(FurFight.Framework.Constans.GameConstants.ABILITY_INPUT_DELAY));
        }
        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("AbilityTrigger"));
        // projectileWidth is not in the table and always comes from the inspector.
        abilityComponents.Add(ProjectileAC(projectiles, projectileAngles, projectileVelocity, projectileRange, projectileWidth, AbilityEffect));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(IDamagable hitStatus)
    {
        float dealtDamage = Random.Range(minDamage, maxDamage);
        hitStatus.DoDamage(dealtDamage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId, _abilityOwnerStatus);
        // Every hit also applies a speed debuff with these fixed values, whatever the level data
        // says.
        hitStatus.AddSpeedDebuff(2.5f, 50);
    }

    private void ScreenEffectTrigger()
    {
        CameraController.instance.ShakeCamera(0.55f, 0, -0.3f, transform.rotation);
    }

    public override void ShowAimer(float aimX, float aimY)
    {
        // The cone aimer uses the same range and angle that set the projectile spread.
        AimerGUI.instance.ConeAimer(transform.localPosition, aimX, aimY, projectileRange, angle, cooldownShare);
    }

    void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        photonView.RPC(FurFight.Framework.Constans.RPCMethods.RpcTrigger21.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger21(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);
    }
}
