/*
 * Sets up a charging attack. Start reads level-1 stats, builds a fan of ray angles, hangs a weapon
 * trail on the right-hand weapon and adds the components the base Ability runs, ending with
 * ChargeAC, which gets AbilityEffect as its hit callback. A trigger goes out by RPC to every
 * client, and there RpcTrigger31 calls Trigger with the shared position and aim, then plays the
 * trail.
 */
using System;
using System.Collections;
using System.Linq;
using FurFight.Framework.Constans;
using FurFight.Framework.Data.Records;
using MeltaRa.Effects.Trails;
using UnityEngine;

public class Charge : Ability
{
    [SerializeField] string[] _soundEffects;

    [SerializeField] public GameObject weaponTrailPrefab;
    [SerializeField] float chargeRange;
    [SerializeField] float chargeVelocity;

    [SerializeField] float minDamage;
    [SerializeField] float maxDamage;

    [SerializeField] int numberOfRaycasts;
    [SerializeField] float angle;
    [SerializeField] float stunDuration;

    [HideInInspector]
    public GameObject weaponTrail;

    [HideInInspector]
    public GameObject[] weaponTrailGlow;

    float[] raycastAngles;

    void Start()
    {
        _abilityOwnerStatus = transform.GetComponent<PlayerStatus>();
        _soundEffects = new string[] { "event:/characters/warrior/special" };

        int abilityLevel = 1;
        var records = ValviLix.UnityDatabase.UDB.RuntimeInstance.GetTable<ChargeRecord>().Records;
        // Only a Level 1 record is applied, and only if one exists; angle and stunDuration always
        // keep their Inspector values.
        var chargeRecord = records.FirstOrDefault(p => p.Level == abilityLevel);
        if (chargeRecord != null)
        {
            minDamage = chargeRecord.DamageMin;
            maxDamage = chargeRecord.DamageMax;
            cooldown = chargeRecord.Cooldown;
            chargeRange = chargeRecord.ChargeRange;
            chargeVelocity = chargeRecord.ChargeVelocity;
        }


        triggerFrame = -1000;

        raycastAngles = new float[numberOfRaycasts];


        // The trail starts at the world origin with emission off, and moves onto the weapon only
        // if the bone lookup below succeeds.
        weaponTrail = Instantiate(weaponTrailPrefab, Vector3.zero, Quaternion.identity);
        weaponTrail.GetComponent<SmoothTrail>().Emit = false;

        Transform weapon = null;

        // A wrong bone path makes Find return null and GetChild throw, and a bone with no children
        // throws too; either way the warning is logged and weapon stays null.
        try
        {
            weapon = transform.Find("meerkat/rig/DEF-spine1/DEF-spine2/DEF-spine3/DEF-shoulder.R/DEF-upper_arm.R/DEF-forearm.R/DEF-hand.R/DEF-weapon.R").GetChild(0);
        }
        catch (Exception)
        {
            Debug.LogWarning("Weapon cannot be found on Meerkat.");
        }


        if (weapon != null)
        {

            var weaponBounds = weapon.GetComponent<MeshFilter>().mesh.bounds;

            weaponTrail.transform.SetParent(weapon);
            // A mesh 1.77 units wide puts the trail 1 unit out along the weapon's local x axis.
            weaponTrail.transform.localPosition = new Vector3(weaponBounds.size.x / 1.77f, 0f, 0f);
            weaponTrail.GetComponent<WeaponTrailVisuals>().SetTrailVisuals(0.6f, .8f);

            try
            {
                int childAmount = weaponTrail.transform.childCount;
                weaponTrailGlow = new GameObject[childAmount];
                for (int i = 0; i < childAmount; i++)
                {
                    weaponTrailGlow[i] = weaponTrail.transform.GetChild(i).gameObject;
                }
            }
            catch (Exception)
            {
                Debug.LogWarning("Glow particle system not found on weapon trail.");
            }


            if (weaponTrailGlow != null)
            {
                for (int i = 0; i < weaponTrailGlow.Length; i++)
                {
                    weaponTrailGlow[i].SetActive(false);
                }
            }
        }

        // Fills the inner rays from +angle/2 downward in steps of angle/(numberOfRaycasts-1), then
        // sets both ends; with angle 90 and 5 rays the step is 22.5, giving -45, 22.5, 0, -22.5,
        // 45 in array order.
        for (int i = 0; i < numberOfRaycasts - 2; i++)
        {
            raycastAngles[i + 1] = angle / 2 - (i + 1) * (angle / (numberOfRaycasts - 1));
        }

        raycastAngles[0] = -(angle / 2);
        raycastAngles[numberOfRaycasts - 1] = angle / 2;

        // The input delay component is added only on the owning client, ahead of the sound,
        // animation and charge components.
        if (photonView.isMine)
            abilityComponents.Add(WaitAC(GameConstants.ABILITY_INPUT_DELAY));

        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("AbilityTrigger"));
        abilityComponents.Add(ChargeAC(raycastAngles, chargeRange, chargeVelocity, AbilityEffect));

        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    public void AbilityEffect(IDamagable hitStatus)
    {
        // Random.Range on floats can return either bound; min 10, max 20, a roll of 15 and
        // dmgCoeficient 1.2 deal 18, then the target is stopped for stunDuration.
        var damage = UnityEngine.Random.Range(minDamage, maxDamage);
        hitStatus.DoDamage(damage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId, _abilityOwnerStatus);
        hitStatus.AddActionStop(stunDuration);
    }

    void ScreenEffectTrigger()
    {
        CameraController.instance.ShakeCamera(.95f, 0f, -.5f, transform.rotation);
    }

    /// <summary>
    /// Emission runs 0.38 s and the glows stay on 0.12 s longer; a retrigger within that 0.5 s runs
    /// a second coroutine alongside this one.
    /// </summary>
    IEnumerator ShowTrail()
    {
        weaponTrail.GetComponent<SmoothTrail>().Emit = true;
        if (weaponTrailGlow != null)
        {
            for (int i = 0; i < weaponTrailGlow.Length; i++)
            {
                weaponTrailGlow[i].SetActive(true);
            }
        }

        yield return new WaitForSeconds(0.38f);
        weaponTrail.GetComponent<SmoothTrail>().Emit = false;

        yield return new WaitForSeconds(0.12f);
        if (weaponTrailGlow != null)
        {
            for (int i = 0; i < weaponTrailGlow.Length; i++)
            {
                weaponTrailGlow[i].SetActive(false);
            }
        }
    }

    public override void ShowAimer(float aimX, float aimY)
    {
        AimerGUI.instance.LineAimer(transform.localPosition, aimX, aimY, chargeRange + 1, 10f, cooldownShare);
    }


    #region Multiplayer

    void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        // PUN finds the RPC by method name, so the enum value's string must match RpcTrigger31
        // exactly; PhotonTargets.All runs it on the sender too.
        photonView.RPC(RPCMethods.RpcTrigger31.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger31(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);

        if (weaponTrail != null)
            base.StartCoroutine(ShowTrail());
    }

    #endregion

}
