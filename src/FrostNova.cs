/*
 * Sets up a frost nova powerup on a character. Init takes a stat row for the character's level
 * from the powerup table and writes it into the lazily built parameter object, then queues the
 * ability components for the cast, sound and area effect. AbilityEffect is passed to the area
 * component as its callback; it deals damage scaled by the owner and stops the target's actions.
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

public class FrostNova : PowerupBase<FrostNova.FrostNovaParameters>
{
    private const AbilityTypes POWERUP_TYPE = AbilityTypes.FrostNova;
    
    public sealed class FrostNovaParameters
    {
        public GameObject _projectilePrefab;
        public string[] _soundEffects;
        public float minDamage;
        public float maxDamage;
        public float abilityDuration;
        public float startAoe;
        public float aoe;        
    }

    [SerializeField] private GameObject _projectilePrefab;
    [SerializeField] private string[] _soundEffects;
    [SerializeField] private float minDamage;
    [SerializeField] private float maxDamage;
    [SerializeField] private float abilityDuration;
    [SerializeField] private float startAoe;
    [SerializeField] private float aoe;

    /// <summary>
    /// Created once in Init, inactive at the origin, and passed to the area component; this class
    /// keeps no other reference to it.
    /// </summary>
    private GameObject projectile;

    public override FrostNovaParameters AdditionalParameters
    {
        get
        {
            // The first read copies the inspector fields into a new parameter object, and later
            // edits to those fields are not seen. The sound array is shared by reference, and
            // assigning null through the setter makes the next read rebuild the object.
            if (additionalParameters == null)
            {
                additionalParameters = new FrostNovaParameters
                {
                    _projectilePrefab = _projectilePrefab,
                    _soundEffects = _soundEffects,
                    minDamage = minDamage,
                    maxDamage = maxDamage,
                    abilityDuration = abilityDuration,
                    startAoe = startAoe,
                    aoe = aoe,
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

        // This first getter call also creates additionalParameters, which the record step below
        // writes through the field directly.
        AdditionalParameters._soundEffects = new string[1];
        AdditionalParameters._soundEffects[0] = "event:/powerups/frostnova";       

        // The cleaned object name serves both as the bot check and as the key for the player's
        // stored level; the tutorial's character keys as the character it plays.
        var characterName = gameObject.name.RemoveAll("(Clone)", "_", "Tutorial");

        var powerupLevel = 1;
        var powerups = UDB.RuntimeInstance.GetTable<PowerupRecord>().Records;

        if (characterName.Contains("Bot"))
        {
            // Bots get a level from 1 up to the FrostNova record count minus one, because the int
            // Range excludes its upper bound; for example 5 records give levels 1 to 4.
            powerupLevel = Random.Range(powerupLevel, powerups.Count(p => p.PowerupType == AbilityTypes.FrostNova));
        }
        else
        {
            powerupLevel = Container.Get<PowerupsHelper>().PowerupLevel(characterName, AbilityTypes.FrostNova);
        }

        var powerupRecord = powerups.FirstOrDefault(p => p.PowerupLevel == powerupLevel && p.PowerupType == AbilityTypes.FrostNova);
        // With no row for this level and type, the inspector values stay. Min and max damage both
        // take the second stat, so a found row makes damage fixed: Random.Range(30, 30) gives 30.
        if(powerupRecord != null)
        {
            additionalParameters.aoe = powerupRecord.StatAmounts[0];
            additionalParameters.minDamage = powerupRecord.StatAmounts[1];
            additionalParameters.maxDamage = powerupRecord.StatAmounts[1];
            additionalParameters.abilityDuration = powerupRecord.StatAmounts[2];
        }

        var powerupIconRecords = UDB.RuntimeInstance.GetTable<AbilitiesIconRecord>().Records;
        MainParameters._abilityUISprite = powerupIconRecords.FirstOrDefault(p => p.AbilityType == AbilityTypes.FrostNova).Icon;

        triggerFrame = -1000;

        projectile = Instantiate(AdditionalParameters._projectilePrefab, Vector3.zero, Quaternion.identity);
        projectile.SetActive(false);

        if (photonView.isMine)
        {
            // Only the owning client gets the input delay, so on other clients the sequence starts
            // at the animation trigger.
            abilityComponents.Add(WaitAC(GameConstants.ABILITY_INPUT_DELAY));
        }
        abilityComponents.Add(AnimationTriggerAC("PowerupTrigger"));
        abilityComponents.Add(CasttimeAC(0.1f));
        abilityComponents.Add(SoundEffectAC(AdditionalParameters._soundEffects, 0.9f));
        // The floats are read here as values, so the record stats must be applied before this
        // call.
        abilityComponents.Add(AoeAC(projectile, AdditionalParameters.startAoe, AdditionalParameters.aoe, 0.5f, AbilityEffect));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(IDamagable hitStatus)
    {
        // Example: a rolled 40 with an owner dmgCoeficient of 1.5 deals 60.
        var randomDamage = Random.Range(AdditionalParameters.minDamage, AdditionalParameters.maxDamage);
        hitStatus.DoDamage(randomDamage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId, _abilityOwnerStatus);
        hitStatus.AddActionStop(additionalParameters.abilityDuration);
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
        // PUN finds the RPC by name, so the enum text must match RpcTrigger101 exactly;
        // PhotonTargets.All runs it on the sender too.
        photonView.RPC(RPCMethods.RpcTrigger101.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger101(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);
    }

    public override string ToString()
    {
        return POWERUP_TYPE.ToString();
    }
}
