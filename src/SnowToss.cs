/*
 * Sets up a thrown snowball attack. Start makes one projectile and one explosion object, both
 * inactive, and queues throw and landing sounds, the attack animation and a throw component.
 * AbilityEffect is passed to the throw component; it deals a random damage roll scaled by the
 * owner's coefficient. ShowAimer draws a circle aimer from the throw range and area, and
 * ServerTrigger broadcasts an RPC so every client runs Trigger.
 */
using UnityEngine;
using FurFight.Framework.Constans;

public class SnowToss : Ability {

    [SerializeField] public GameObject _projectilePrefab;
    [SerializeField] public GameObject _explosionPrefab;
    [SerializeField] public GameObject _handEffectPrefab;

    [SerializeField] public string[] _soundEffects;
    [SerializeField] public string[] _soundEffects2;

    [SerializeField] public float minDamage;
    [SerializeField] public float maxDamage;
    [SerializeField] public float throwRange;
    [SerializeField] public float areaOfEffect;
    [SerializeField] public float delayTime;
    [SerializeField] public float airTime;

    [HideInInspector] public GameObject projectile;
    [HideInInspector] public GameObject explosion;
    [HideInInspector] public GameObject handEffect;

    private void Start()
    {
        _abilityOwnerStatus = transform.GetComponent<PlayerStatus>();

        _soundEffects = new string[1];
        _soundEffects[0] = "event:/characters/mage/basicthrow";
        _soundEffects2 = new string[1];
        _soundEffects2[0] = "event:/characters/mage/basicexplode";

        projectile = Instantiate(_projectilePrefab, Vector3.zero, Quaternion.identity);
        projectile.SetActive(false);

        // The explosion keeps the prefab's rotation, while the projectile starts at identity.
        explosion = Instantiate(_explosionPrefab, Vector3.zero, _explosionPrefab.transform.rotation);
        explosion.SetActive(false);

        if (photonView.isMine)
        {
            abilityComponents.Add(WaitAC(0.1f)); //attack input delay
        }
        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        // The landing sound gets airTime as an extra argument, the same value the throw component
        // receives.
        abilityComponents.Add(SoundEffectAC(_soundEffects2, 0.9f, airTime));
        abilityComponents.Add(AnimationTriggerAC("AttackTrigger"));
        abilityComponents.Add(ThrowAC(projectile, explosion, _handEffectPrefab, throwRange, airTime, delayTime, areaOfEffect, AbilityEffect));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(IDamagable hitStatus)
    {
        // Example: min 10, max 20 and a coefficient of 2 give 20 to 40 damage.
        float randomDamage = Random.Range(minDamage, maxDamage);
        hitStatus.DoDamage(randomDamage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId, _abilityOwnerStatus);        
    }

    private void ScreenEffectTrigger()
    {
        // The shake uses the projectile's rotation at the moment the screen effect fires.
        CameraController.instance.ShakeCamera(0.65f, 0.0f, 0.1f, projectile.transform.rotation);
    }

    public override void ShowMaxRangeAimer()
    {

    }

    public override void ShowAimer(float aimX, float aimY)
    {
        // Range and area come straight from the inspector floats, and cooldownShare is passed
        // along unchanged.
        AimerGUI.instance.CircleAimer(transform.localPosition, aimX, aimY, throwRange, areaOfEffect, cooldownShare);
    }

    private void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        photonView.RPC(RPCMethods.RpcTrigger40.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger40(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);
    }
}
