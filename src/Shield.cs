/*
 * Sets up a shield powerup. Init resolves a level, takes the shield duration from that level's
 * record, and queues sound, animation, particle and buff components. AbilityEffect is handed to
 * the buff component; it adds a shield for that duration at the inspector's buffStrength.
 * ServerTrigger broadcasts an RPC, so every client, the sender included, runs Trigger with the
 * same position and aim.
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

public class Shield : PowerupBase<Shield.ShieldParameters>
{
    private const AbilityTypes POWERUP_TYPE = AbilityTypes.Shield;

    public sealed class ShieldParameters
    {
        public string[] _soundEffects;
        public float duration;
        public int buffStrength;
    }

    [SerializeField] private string[] _soundEffects;
    [SerializeField] private float duration;
    [SerializeField] private int buffStrength;

    public override ShieldParameters AdditionalParameters
    {
        get
        {
            if (additionalParameters == null)
            {
                additionalParameters = new ShieldParameters
                {
                    _soundEffects = _soundEffects,
                    duration = duration,
                    buffStrength = buffStrength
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

        // The sound component below reads this field directly.
        _soundEffects = new string[1];
        _soundEffects[0] = "event:/powerups/shield";

        var characterName = gameObject.name.RemoveAll("(Clone)", "_");

        var powerupLevel = 1;
        var powerups = UDB.RuntimeInstance.GetTable<PowerupRecord>().Records;

        if (characterName.Contains("Bot"))
        {
            // The bot level ranges from 1 up to the Shield record count minus one; with a single
            // record, Random.Range(1, 1) returns 1.
            powerupLevel = Random.Range(powerupLevel, powerups.Count(p => p.PowerupType == AbilityTypes.Shield));
        }
        else
        {
            powerupLevel = Container.Get<PowerupsHelper>().PowerupLevel(characterName, AbilityTypes.Shield);
        }

        var powerupRecord = powerups.FirstOrDefault(p => p.PowerupLevel == powerupLevel && p.PowerupType == AbilityTypes.Shield);
        // Only duration comes from the row; buffStrength keeps its inspector value.
        if (powerupRecord != null)
        {
            AdditionalParameters.duration = powerupRecord.StatAmounts[0];
        }

        var powerupIconRecords = UDB.RuntimeInstance.GetTable<AbilitiesIconRecord>().Records;
        MainParameters._abilityUISprite = powerupIconRecords.FirstOrDefault(p => p.AbilityType == AbilityTypes.Shield).Icon;

        triggerFrame = -1000;

        if (photonView.isMine)
        {
            abilityComponents.Add(WaitAC(GameConstants.ABILITY_INPUT_DELAY));
        }        
        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("PowerupTrigger"));
        // The particle and buff components get the same duration value, read here. This getter
        // call also creates the parameter object if no record was found, so the later field read
        // in AbilityEffect finds it.
        abilityComponents.Add(ParticleEffectAC(2, AdditionalParameters.duration));
        abilityComponents.Add(BuffAC(AdditionalParameters.duration, AbilityEffect));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(PlayerStatus hitStatus)
    {
        // Example: a record duration of 4 gives AddShield(4, buffStrength).
        hitStatus.AddShield(additionalParameters.duration, AdditionalParameters.buffStrength);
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
        // The enum text must match RpcTrigger102 for PUN to dispatch it.
        photonView.RPC(RPCMethods.RpcTrigger102.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger102(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);
    }

    public override string ToString()
    {
        return POWERUP_TYPE.ToString();
    }
}
