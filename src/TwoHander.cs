/*
 * Sets up a two-handed melee swing. Start reads level-1 stats, attaches a weapon trail with one
 * glow child to the right-hand weapon, builds ray angles across the swing arc and adds a MeleeAC
 * that calls HitEffect for each PlayerStatus hit. Triggering is sent by RPC to every client, where
 * RpcTrigger30 runs Trigger and plays the trail for 0.53 s.
 */
using System.Linq;
using System.Collections;
using System;

using MeltaRa.Effects.Trails;
using FurFight.Framework.Constans;
using FurFight.Framework.Data.Records;
using UnityEngine;

public class TwoHander : Ability
{
    [SerializeField] string[] _soundEffects;

    [SerializeField] GameObject weaponTrailPrefab;
    [SerializeField] float minDamage;
    [SerializeField] float maxDamage;
    [SerializeField] float abilityRange;
    [SerializeField] int numberOfRaycasts;
    [SerializeField] float angle;

    [HideInInspector]
    public GameObject weaponTrail;

    [HideInInspector]
    public GameObject weaponTrailGlow;

    float[] raycastAngles;

    void Start()
    {
        _abilityOwnerStatus = transform.GetComponent<PlayerStatus>();
        _soundEffects = new string[] { "event:/characters/warrior/basic" };

        int abilityLevel = 1;
        var records = ValviLix.UnityDatabase.UDB.RuntimeInstance.GetTable<TwoHanderRecord>().Records;
        // Only damage, cooldown, range and angle come from the record; numberOfRaycasts keeps its
        // Inspector value, so the ray count is fixed per prefab.
        var twoHanderRecord = records.FirstOrDefault(p => p.Level == abilityLevel);
        if (twoHanderRecord != null)
        {
            minDamage = twoHanderRecord.DamageMin;
            maxDamage = twoHanderRecord.DamageMax;
            cooldown = twoHanderRecord.Cooldown;
            abilityRange = twoHanderRecord.AbilityRange;
            angle = twoHanderRecord.Angle;
        }


        triggerFrame = -1000;

        raycastAngles = new float[numberOfRaycasts];

        weaponTrail = Instantiate(weaponTrailPrefab, Vector3.zero, Quaternion.identity);
        weaponTrail.GetComponent<SmoothTrail>().Emit = false;

        Transform weapon = null;

        try
        {
            // A wrong bone path or a bone without children throws here; the warning is logged and
            // the trail stays unparented at the origin.
            weapon = transform.Find("meerkat/rig/DEF-spine1/DEF-spine2/DEF-spine3/DEF-shoulder.R/DEF-upper_arm.R/DEF-forearm.R/DEF-hand.R/DEF-weapon.R").GetChild(0);
        }
        catch ( Exception )
        {
            Debug.LogWarning( "Weapon cannot be found on Meerkat." );
        }


        if ( weapon != null )
        {

            var weaponBounds = weapon.GetComponent<MeshFilter>().mesh.bounds;

            weaponTrail.transform.SetParent(weapon);
            // The trail is offset along both local x and y, so a 1.65 by 1.8 mesh puts it at (1,
            // 1, 0).
            weaponTrail.transform.localPosition = new Vector3(weaponBounds.size.x / 1.65f, weaponBounds.size.y / 1.8f, 0f);
            weaponTrail.GetComponent<WeaponTrailVisuals>().SetTrailVisuals(0.55f, 0.8f);
            
            try
            {
                // Only child 0 is taken as the glow; a trail without children throws, leaving
                // weaponTrailGlow null, and every later use checks for that.
                weaponTrailGlow = weaponTrail.transform.GetChild(0).gameObject;
            }
            catch (Exception)
            {
                Debug.LogWarning("Glow particle system not found on weapon trail.");
            }


            if ( weaponTrailGlow != null )
            {
                weaponTrailGlow.SetActive( false );
            }
        }

        // With angle 120 and 4 rays the step is 40, giving -60, 20, -20, 60 in array order.
        for (int i = 0; i < numberOfRaycasts - 2; i++)
        {
            raycastAngles[i + 1] = angle / 2 - (i + 1) * (angle / (numberOfRaycasts - 1));
        }

        raycastAngles[0] = -(angle / 2);
        raycastAngles[numberOfRaycasts - 1] = angle / 2;

        if (photonView.isMine)
            abilityComponents.Add(WaitAC(GameConstants.ABILITY_INPUT_DELAY));

        abilityComponents.Add(SoundEffectAC(_soundEffects, 0.9f));
        abilityComponents.Add(AnimationTriggerAC("AttackTrigger"));
        abilityComponents.Add(MeleeAC(raycastAngles, abilityRange, HitEffect));


        serverDelegate += ServerTrigger;
        screenDelegate += ScreenEffectTrigger;
    }

    /// <summary>
    /// Takes PlayerStatus rather than IDamagable and applies damage only, with no stun.
    /// </summary>
    public void HitEffect(PlayerStatus hitStatus)
    {
        var damage = UnityEngine.Random.Range(minDamage, maxDamage);
        hitStatus.DoDamage(damage * _abilityOwnerStatus.dmgCoeficient, MainParameters.abilityId,_abilityOwnerStatus);
    }

    void ScreenEffectTrigger()
    {
        CameraController.instance.ShakeCamera(.18f, 0f, -.3f, transform.rotation);
    }



    IEnumerator ShowTrail()
    {
        weaponTrail.GetComponent<SmoothTrail>().Emit = true;
        if ( weaponTrailGlow != null )
        {
            weaponTrailGlow.SetActive( true );
        }

        // Emission and glow both switch off after 0.53 s.
        yield return new WaitForSeconds( 0.53f );
        weaponTrail.GetComponent<SmoothTrail>().Emit = false;
        if ( weaponTrailGlow != null )
        {
            weaponTrailGlow.SetActive( false );
        }
    }


    public override void ShowAimer(float aimX, float aimY)
    {
        AimerGUI.instance.ConeAimer(transform.localPosition, aimX, aimY, abilityRange, angle, cooldownShare);
    }


    #region Multiplayer

    void ServerTrigger(Vector3 pos, Vector3 aimDirection)
    {
        // PUN dispatches by method name, so the enum string must equal RpcTrigger30.
        photonView.RPC(RPCMethods.RpcTrigger30.ToString(), PhotonTargets.All, pos, aimDirection);
    }

    [PunRPC]
    void RpcTrigger30(Vector3 pos, Vector3 aimDirection)
    {
        Trigger(pos, aimDirection);

        if (weaponTrail != null)
            base.StartCoroutine(ShowTrail());
    }

    #endregion

}
