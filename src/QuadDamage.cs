/*
 * Sets up a damage buff powerup. Init resolves a level, reads buff strength and duration from that
 * level's record, and queues sound, animation and buff components. AbilityEffect is handed to the
 * buff component; it adds a damage buff of that strength and a fixed speed buff for the same
 * duration. ServerTrigger broadcasts an RPC, so every client, the sender included, runs Trigger
 * with the same position and aim.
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

public class QuadDamage : PowerupBase<QuadDamage.QuadDamageParameters>
{
    private const AbilityTypes POWERUP_TYPE = AbilityTypes.QuadDamage;

    public sealed class QuadDamageParameters
    {
        public string[] _soundEffects;
        public float duration;
        public int buffStrength;
    }

    [SerializeField] private string[] _soundEffects;
    [SerializeField] private float duration;
    [SerializeField] private int buffStrength;

    public override QuadDamageParameters AdditionalParameters
    {
        get
        {
            // Inspector values are copied once, on the first read; the getter call for the sound
            // array below is what creates this object.
            if (additionalParameters == null)
            {
                additionalParameters = new QuadDamageParameters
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


        AdditionalParameters._soundEffects = new string[1];
        AdditionalParameters._soundEffects[0] = "event:/powerups/2damage";

        var characterName = gameObject.name.RemoveAll("(Clone)", "_");

        var powerupLevel = 1;
        if (characterName.Contains("Bot"))
        {
            // Bot levels use the global max, not a record count; the int Range excludes the top,
            // so a max of 5 gives levels 1 to 4.
            powerupLevel = UnityEngine.Random.Range(powerupLevel, GameConstants.POWERUPS_MAX_LEVEL);
        }
        else
        {
            powerupLevel = Container.Get<PowerupsHelper>().PowerupLevel(characterName, AbilityTypes.QuadDamage);
        }

        var powerups = UDB.RuntimeInstance.GetTable<PowerupRecord>().Records;
        var powerupRecord = powerups.FirstOrDefault(p => p.PowerupLevel == powerupLevel && p.PowerupType == AbilityTypes.QuadDamage);
        // The field writes rely on the object the getter built above. The cast truncates, so a
        // stored 2.9 becomes a strength of 2.
        if (powerupRecord != null)
        {
            additionalParameters.buffStrength = (int)powerupRecord.StatAmounts[0];
            additionalParameters.duration = powerupRecord.StatAmounts[1];
        }

        var powerupIconRecords = UDB.RuntimeInstance.GetTable<AbilitiesIconRecord>().Records;
        MainParameters._abilityUISprite = powerupIconRecords.FirstOrDefault(p => p.AbilityType == AbilityTypes.QuadDamage).Icon;

        triggerFrame = -1000;

        if (photonView.isMine)
        {
            abilityComponents.Add(WaitAC(GameConstants.ABILITY_INPUT_DELAY));
        }
        abilityComponents.Add(SoundEffectAC(AdditionalParameters._soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("PowerupTrigger"));
        // Duration is passed as a value, so the record's duration must be in place before this
        // call.
        abilityComponents.Add(BuffAC(AdditionalParameters.duration, AbilityEffect));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(PlayerStatus hitStatus)
    {
        hitStatus.AddDmgBuff(AdditionalParameters.duration, AdditionalParameters.buffStrength);
        // The speed buff strength is fixed at 25 and does not change with the level.
        hitStatus.AddSpeedBuff(AdditionalParameters.duration, 25);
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
        // The enum text must match RpcTrigger100 for PUN to find it; All includes the caller.
        photonView.RPC(RPCMethods.RpcTrigger100.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger100(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);
    }

    public override string ToString()
    {
        return POWERUP_TYPE.ToString();
    }
}
