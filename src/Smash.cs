/*
 * Sets up a jump smash. It reads no database record, so every stat is its Inspector value. Start
 * pre-creates a hidden explosion and adds a jump component that receives it along with
 * AbilityEffect as the hit callback. Triggers travel by RPC to all clients, and the screen shake
 * runs after a short delay.
 */
using System.Linq;
using System.Collections;
using System;

using FurFight.Framework.Constans;
using FurFight.Framework.Data.Records;
using UnityEngine;

public class Smash : Ability
{
    [SerializeField] public string[] _soundEffects;
    [SerializeField] public GameObject _explosionPrefab;

    [SerializeField] public float dashRange;
    [SerializeField] public float dashVelocity;
    [SerializeField] public float minDamage;
    [SerializeField] public float maxDamage;
    [SerializeField] public float abilityRange;
    [SerializeField] public int numberOfRaycasts;
    [SerializeField] public float angle;


    [HideInInspector]
    public float[] raycastAngles;

    [HideInInspector]
    public GameObject explosion;

    void Start()
    {
        _abilityOwnerStatus = transform.GetComponent<PlayerStatus>();
        _soundEffects = new string[] { "event:/characters/rogue/basic" };


        triggerFrame = -1000;

        raycastAngles = new float[numberOfRaycasts];

        // The explosion is placed 0.2 above the origin with the prefab's own rotation and is
        // handed to JumpAC inactive.
        explosion = Instantiate(_explosionPrefab, new Vector3(0f, 0.2f, 0f), _explosionPrefab.transform.rotation);
        explosion.SetActive(false);

        // The owner waits a fixed 0.1 s here rather than ABILITY_INPUT_DELAY.
        if (photonView.isMine)
            abilityComponents.Add(WaitAC(0.1f));


        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("AttackTrigger"));
        abilityComponents.Add(JumpAC(dashRange, dashVelocity, 2f, explosion, AbilityEffect));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(IDamagable hitStatus)
    {
        var damage = UnityEngine.Random.Range(minDamage, maxDamage);
        hitStatus.DoDamage(damage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId, _abilityOwnerStatus);
    }



    void ScreenEffectTrigger()
    {
        // The coroutine is started by name, so renaming DelayedScreenEffect stops it without a
        // compile error.
        StartCoroutine( "DelayedScreenEffect" );
    }

    IEnumerator DelayedScreenEffect()
    {
        // Sixteen fixed updates come to 0.32 s at Unity's default 0.02 s fixed step.
        for (int i = 0; i < 16; i++)
        {
            yield return new WaitForFixedUpdate();
        }

        CameraController.instance.ShakeCamera(.15f, 1.9f);
    }

    /// <summary>
    /// This empty override means the ability draws nothing for ShowMaxRangeAimer.
    /// </summary>
    public override void ShowMaxRangeAimer()
    {
    }

    public override void ShowAimer(float aimX, float aimY)
    {
        AimerGUI.instance.CircleAimer(transform.localPosition, aimX, aimY, dashRange + 1f, 2f, cooldownShare);
    }


    #region Multiplayer

    void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        photonView.RPC(RPCMethods.RpcTrigger41.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger41(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);
    }

    #endregion
}
