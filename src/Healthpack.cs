/*
 * Sets up a health pack powerup. Init picks a level, takes the heal amount from that level's row,
 * and queues sound, animation, particle and buff components. The buff component receives
 * AbilityEffect, which heals the given status and clears its debuffs. ServerTrigger broadcasts an
 * RPC, so each client, the sender included, calls Trigger with the same position and aim.
 */
using ValviLix.UnityDatabase;
using FurFight.Framework.Constans;
using FurFight.Framework.Data.Records;
using FurFight.Framework.Helpers;
using FurFight.Framework.Services;
using FurFight.Gameplay.Abilities;
using FurFight.Gameplay.Abilities.Powerups;
using FurFight.OtherScripts.GUIExtensions;
using System.Linq;
using UnityEngine;

public class Healthpack : PowerupBase<Healthpack.HealthpackParameters>
{
    private const AbilityTypes POWERUP_TYPE = AbilityTypes.HealthPack;

    public sealed class HealthpackParameters
    {
        public string[] _soundEffects;
        public float duration;
        public int buffStrength;
        public float healAmount;
    }

    [SerializeField] private string[] _soundEffects;
    [SerializeField] private float duration;
    [SerializeField] private int buffStrength;
    [SerializeField] private float healAmount;

    public override HealthpackParameters AdditionalParameters
    {
        get
        {
            // The first read snapshots the inspector fields; assigning null through the setter
            // makes the next read snapshot them again.
            if (additionalParameters == null)
            {
                additionalParameters = new HealthpackParameters
                {
                    _soundEffects = _soundEffects,                    
                    duration = duration,
                    buffStrength = buffStrength,     
                    healAmount = healAmount
                };
            }

            return additionalParameters;
        }
        set
        {
            additionalParameters = value;
        }
    }

    public override void Init()
    {
        base.Init();
        _abilityOwnerStatus = transform.GetComponent<PlayerStatus>();

        AdditionalParameters._soundEffects = new string[1];
        AdditionalParameters._soundEffects[0] = "event:/powerups/medikit";

        var characterName = gameObject.name.RemoveAll("(Clone)", "_");

        var powerupLevel = 1;
        var powerups = UDB.RuntimeInstance.GetTable<PowerupRecord>().Records;

        if (characterName.Contains("Bot"))
        {
            // Bot level is drawn from 1 to the HealthPack record count minus one, since the int
            // Range excludes its upper bound.
            powerupLevel = Random.Range(powerupLevel, powerups.Count(p => p.PowerupType == AbilityTypes.HealthPack));
        }
        else
        {
            powerupLevel = Container.Get<PowerupsHelper>().PowerupLevel(characterName, AbilityTypes.HealthPack);
        }

        var powerupRecord = powerups.FirstOrDefault(p => p.PowerupLevel == powerupLevel && p.PowerupType == AbilityTypes.HealthPack);
        // Only healAmount comes from the row, from its first stat. Duration and buffStrength keep
        // their inspector values, and with no row the heal amount keeps its inspector value as
        // well.
        if (powerupRecord != null)
        {
            AdditionalParameters.healAmount = powerupRecord.StatAmounts[0];
        }

        var powerupIconRecords = UDB.RuntimeInstance.GetTable<AbilitiesIconRecord>().Records;
        // If no icon row exists for HealthPack, FirstOrDefault returns null and reading Icon
        // throws, which stops Init before any component is added.
        MainParameters._abilityUISprite = powerupIconRecords.FirstOrDefault(p => p.AbilityType == AbilityTypes.HealthPack).Icon;

        triggerFrame = -1000;

        // The input delay is added only on the owning client.
        if (photonView.isMine)
        {
            abilityComponents.Add(WaitAC(GameConstants.ABILITY_INPUT_DELAY));
        }        
        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("PowerupTrigger"));
        abilityComponents.Add(ParticleEffectAC(1, 0.75f));
        // Duration is read here as a value, so it is the inspector duration.
        abilityComponents.Add(BuffAC(AdditionalParameters.duration, AbilityEffect));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(PlayerStatus hitStatus)
    {
        // The heal amount is sent negated, so a healAmount of 30 goes in as -30; no source status
        // is passed.
        hitStatus.DoDamage(-AdditionalParameters.healAmount, MainParameters.abilityId);
        hitStatus.ClearDebuffs();
    }

    private void ScreenEffectTrigger()
    {
        CameraController.instance.RaiseCamera(0.45f, 0.16f);
    }

    public override void ShowAimer(float aimX, float aimY)
    {

    }

    private void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        // PUN looks up the RPC by method name, so the enum text must match RpcTrigger103.
        photonView.RPC(RPCMethods.RpcTrigger103.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger103(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);
    }

    public override string ToString()
    {
        return POWERUP_TYPE.ToString();
    }
}
