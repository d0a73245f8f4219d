/*
 * Tracks a player's health, timed status effects and knockback, and keeps them in step across
 * clients through Photon RPCs. Effects are stored with durations converted to fixed steps; each
 * DoUpdate call counts them down and, whenever the list changed, rebuilds the effect bitmask and
 * summed amounts and broadcasts the mask and speed totals. Damage computes a clamped new health
 * and sends it through RpcHealthSync, which updates the health bar and plays hit effects and
 * sounds. Reaching zero awards a point through the GameManager and triggers PlayerDeath. Team
 * colours come from the instantiation data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStatus : MonoBehaviour, IDamagable
{
    /// <summary>
    /// All eight flags fit in one byte, which is how RpcMaskSync carries them.
    /// </summary>
    [Flags]
    private enum ActiveEffectsMask
    {
        none = 0,
        actionStop = 1,
        speedDebuff = 2,
        speedBuff = 4,
        hpBuff = 8,
        hpDebuff = 16,
        dmgBuff = 32,
        dmgDebuff = 64,
        shield = 128,
    }

    /// <summary>
    /// Order differs from ActiveEffectsMask (hpDebuff and hpBuff swap), so DoUpdate maps kinds to
    /// bits by switch, not by cast.
    /// </summary>
    private enum EffectType
    {
        actionStop,
        speedDebuff,
        speedBuff,
        hpDebuff,
        hpBuff,
        dmgBuff,
        dmgDebuff,
        shield,
    }

    /// <summary>
    /// One timed effect; durationFrames counts remaining DoUpdate calls, and amount feeds the
    /// per-kind totals, as percent points for speed and damage.
    /// </summary>
    private class StatusEffect
    {
        public EffectType effectType;
        public int durationFrames;
        public int amount;

        public StatusEffect(EffectType effectType, int durationFrames, int amount)
        {
            this.effectType = effectType;
            this.durationFrames = durationFrames;
            this.amount = amount;
        }
    }

    public float maxHealth;

    /// <summary>
    /// Source of the effect state; the mask and amount fields are derived from it in DoUpdate.
    /// </summary>
    private List<StatusEffect> _activeEffects = new List<StatusEffect>();

    public PhotonView _photonView;
    private PlayerVisuals _playerVisuals;
    private PlayerDeath _playerDeath;
    private PlayerAnimations _playerAnimations;

    /// <summary>
    /// Rebuilt by DoUpdate locally and overwritten by RpcMaskSync when the broadcast arrives.
    /// </summary>
    private ActiveEffectsMask _activeEffectMask;

    private int _hpDebuffAmount;
    private int _hpBuffAmount;
    private int _shieldAmount;
    private int _dmgDebuffAmount;
    private int _dmgBuffAmount;
    /// <summary>
    /// Int16 to match the RpcSpeedSync parameters.
    /// </summary>
    private Int16 _speedDebuffAmount;
    private Int16 _speedBuffAmount;

    private bool _isKnockback;
    public bool isActionStop
    {
        get { return (_activeEffectMask & ActiveEffectsMask.actionStop) == ActiveEffectsMask.actionStop; }
    }

    public bool isSpeedBuff
    {
        get { return (_activeEffectMask & ActiveEffectsMask.speedBuff) == ActiveEffectsMask.speedBuff; }
    }
    public bool isSpeedDebuff
    {
        get { return (_activeEffectMask & ActiveEffectsMask.speedDebuff) == ActiveEffectsMask.speedDebuff; }
    }
    public bool isHpBuff
    {
        get { return (_activeEffectMask & ActiveEffectsMask.hpBuff) == ActiveEffectsMask.hpBuff; }
    }
    public bool isHpDebuff
    {
        get { return (_activeEffectMask & ActiveEffectsMask.hpDebuff) == ActiveEffectsMask.hpDebuff; }
    }
    public bool isDmgBuff
    {
        get { return (_activeEffectMask & ActiveEffectsMask.dmgBuff) == ActiveEffectsMask.dmgBuff; }
    }
    public bool isDmgDebuff
    {
        get { return (_activeEffectMask & ActiveEffectsMask.dmgDebuff) == ActiveEffectsMask.dmgDebuff; }
    }
    public bool isShield
    {
        get { return (_activeEffectMask & ActiveEffectsMask.shield) == ActiveEffectsMask.shield;  }
    }
    /// <summary>
    /// Percent-based multiplier: buff 20 and debuff 5 give (100 + 20 - 5) / 100 = 1.15.
    /// </summary>
    public float dmgCoeficient
    {
        get { return (100 + _dmgBuffAmount - _dmgDebuffAmount) / 100f; }
    }
    /// <summary>
    /// Same scheme for speed; a lone 50 debuff gives 0.5, and debuffs beyond 100 make it negative.
    /// </summary>
    public float speedCoeficient
    {
        get { return (100 + _speedBuffAmount - _speedDebuffAmount) / 100f; }
    }

    private bool _isDead;
    public bool isKnockback { get { return _isKnockback; } }
    public bool isDead { get { return _isDead; } set { _isDead = value; } }


    private int _team;
    private float _health;
    private int _knockbackAmount;
    private Vector2 _knockbackDirection;
    [HideInInspector]
    public bool isCharge;
    [HideInInspector]
    public Vector2 chargeDirection;
    [HideInInspector]
    public bool isCasting;


    /// <summary>
    /// Set by any change to _activeEffects; DoUpdate consumes it to rebuild and broadcast.
    /// </summary>
    private bool _statusChanged;

    public int team { get { return _team; } }
    public float health { get { return _health; } }
    public int knockbackAmount { get { return _knockbackAmount; } }
    public Vector2 knockbackDirection { get { return _knockbackDirection; } }

    private int _statusOwner;
    public int statusOwner { get { return _statusOwner; } }

    [SerializeField]
    public string _deathSoundFX;

    [SerializeField]
    public string _dmgSoundFX;

    private void Awake()
    {
        _playerVisuals = gameObject.GetComponent<PlayerVisuals>();
        _playerDeath = gameObject.GetComponent<PlayerDeath>();
        _playerAnimations = gameObject.GetComponent<PlayerAnimations>();
        _photonView = gameObject.GetComponent<PhotonView>();
        // ResetStatus reads maxHealth, so the inspector value is used here; it also flags a change
        // so the first DoUpdate broadcasts an empty mask.
        _statusOwner = _photonView.ownerId;

        ResetStatus();
    }

    public void SetTeam(int team)
    {
        _team = team;
        _playerVisuals.SetHealthBarColor(PlayerHelpers.GetTeamColor(team));
        _playerVisuals.SetDamageTextColor(PlayerHelpers.GetAlternativeTeamColor(team));

        // The movement indicator belongs to the local player's GUI, so only the owned, non-scene
        // view recolours it.
        if (_photonView.isMine && !_photonView.isSceneView)
        {
            AimerGUI.instance.SetMovementIndicatorColor(PlayerHelpers.GetAlternativeTeamColor(team));
        }
    }

    public void DoUpdate()
    {
        // Backward loop keeps indices valid across RemoveAt. Decrement precedes the check, so an
        // effect of N steps is dropped on the Nth call: N = 3 stays in the mask for two calls, and
        // N = 0 or 1 never reaches it.
        for (int i = _activeEffects.Count - 1; i > -1; i--)
        {
            _activeEffects[i].durationFrames--;
            if (_activeEffects[i].durationFrames <= 0)
            {
                _activeEffects.RemoveAt(i);
                _statusChanged = true;
            }
        }

        if (_statusChanged)
        {
            // Totals are rebuilt from scratch so removed effects drop out; effects of the same
            // kind stack by summing.
            _activeEffectMask = ActiveEffectsMask.none;
            _speedDebuffAmount = 0;
            _speedBuffAmount = 0;
            _hpDebuffAmount = 0;
            _hpBuffAmount = 0;
            _dmgDebuffAmount = 0;
            _dmgBuffAmount = 0;
            _shieldAmount = 0;
            foreach (StatusEffect effect in _activeEffects)
            {
                switch (effect.effectType)
                {
                    case EffectType.actionStop:
                        _activeEffectMask |= ActiveEffectsMask.actionStop;
                        break;
                    case EffectType.speedDebuff:
                        _activeEffectMask |= ActiveEffectsMask.speedDebuff;
                        // Each amount is narrowed to Int16 before summing.
                        _speedDebuffAmount += (Int16)effect.amount;
                        break;
                    case EffectType.speedBuff:
                        _activeEffectMask |= ActiveEffectsMask.speedBuff;
                        _speedBuffAmount += (Int16)effect.amount;
                        break;
                    case EffectType.hpBuff:
                        _activeEffectMask |= ActiveEffectsMask.hpBuff;
                        _hpBuffAmount += effect.amount;
                        break;
                    case EffectType.hpDebuff:
                        _activeEffectMask |= ActiveEffectsMask.hpDebuff;
                        _hpDebuffAmount += effect.amount;
                        break;
                    case EffectType.dmgBuff:
                        _activeEffectMask |= ActiveEffectsMask.dmgBuff;
                        _dmgBuffAmount += effect.amount;
                        break;
                    case EffectType.dmgDebuff:
                        _activeEffectMask |= ActiveEffectsMask.dmgDebuff;
                        _dmgDebuffAmount += effect.amount;
                        break;
                    case EffectType.shield:
                        _activeEffectMask |= ActiveEffectsMask.shield;
                        _shieldAmount += effect.amount;
                        break;
                    default:
                        break;
                }
            }
            // Only the mask and speed totals are sent; PhotonTargets.All also runs them on this
            // client, rewriting the values just computed.
            _photonView.RPC(FurFight.Framework.Constans.RPCMethods.RpcMaskSync.ToString(), PhotonTargets.All, (byte)_activeEffectMask);
            _photonView.RPC(FurFight.Framework.Constans.RPCMethods.RpcSpeedSync.ToString(), PhotonTargets.All, _speedDebuffAmount, _speedBuffAmount);
            _statusChanged = false;
        }
    }

    /// <summary>
    /// Replaces the list rather than clearing it, restores full health locally and marks a change
    /// so the next DoUpdate clears and rebroadcasts the mask; health is not sent here, Respawn does
    /// that.
    /// </summary>
    public void ResetStatus()
    {
        _activeEffects = new List<StatusEffect>();
        _statusChanged = true;
        _health = maxHealth;
    }

    /// <summary>
    /// Action stop counts as a debuff here.
    /// </summary>
    public void ClearDebuffs()
    {
        for (int i = _activeEffects.Count - 1; i >= 0; i--)
        {
            if (_activeEffects[i].effectType == EffectType.actionStop
                || _activeEffects[i].effectType == EffectType.dmgDebuff
                || _activeEffects[i].effectType == EffectType.hpDebuff
                || _activeEffects[i].effectType == EffectType.speedDebuff)
            {
                _activeEffects.RemoveAt(i);
                _statusChanged = true;
            }
        }
    }

    /// <summary>
    /// Shield counts as a buff here.
    /// </summary>
    public void ClearBuffs()
    {
        for (int i = _activeEffects.Count - 1; i >= 0; i--)
        {
            if (_activeEffects[i].effectType == EffectType.dmgBuff
                || _activeEffects[i].effectType == EffectType.hpBuff
                || _activeEffects[i].effectType == EffectType.speedBuff
                || _activeEffects[i].effectType == EffectType.shield)
            {
                _activeEffects.RemoveAt(i);
                _statusChanged = true;
            }
        }
    }

    /// <summary>
    /// Seconds to fixed steps, truncated: 1.5 s at 0.02 s is 75 steps; the mask changes at the next
    /// DoUpdate.
    /// </summary>
    public void AddActionStop(float duration)
    {
        _activeEffects.Add(new StatusEffect(EffectType.actionStop, (int)(duration / Time.fixedDeltaTime), 0));
        _statusChanged = true;
    }

    public void AddSpeedBuff(float duration, int amount)
    {
        _activeEffects.Add(new StatusEffect(EffectType.speedBuff, (int)(duration / Time.fixedDeltaTime), amount));
        _statusChanged = true;
    }

    public void AddSpeedDebuff(float duration, int amount)
    {
        _activeEffects.Add(new StatusEffect(EffectType.speedDebuff, (int)(duration / Time.fixedDeltaTime), amount));
        _statusChanged = true;
    }

    public void AddDmgBuff(float duration, int amount)
    {
        _activeEffects.Add(new StatusEffect(EffectType.dmgBuff, (int)(duration / Time.fixedDeltaTime), amount));
        _statusChanged = true;
    }

    public void AddDmgDebuff(float duration, int amount)
    {
        _activeEffects.Add(new StatusEffect(EffectType.dmgDebuff, (int)(duration / Time.fixedDeltaTime), amount));
        _statusChanged = true;
    }

    public void AddShield(float duration, int amount)
    {
        _activeEffects.Add(new StatusEffect(EffectType.shield, (int)(duration / Time.fixedDeltaTime), amount));
        _statusChanged = true;
    }

    public void AddKnockback(float duration, int amount, Vector3 direction)
    {        
        // Calls the RPC method directly, so the knockback applies only on this client with no
        // network message.
        RpcAddKnockback(duration, amount, direction);
    }

    [PunRPC]
    public void RpcAddKnockback(float duration, int amount, Vector3 direction)
    {
        _isKnockback = true;
        _knockbackAmount = amount;
        // Assigning the Vector3 to a Vector2 keeps its x and y.
        _knockbackDirection = direction;

        StartCoroutine(Knockback((int)(duration / Time.fixedDeltaTime)));
    }

    /// <summary>
    /// Waits the given number of physics steps, then clears all knockback state.
    /// </summary>
    public IEnumerator Knockback(int durationFrames)
    {
        for (int i = 0; i < durationFrames; i++)
        {
            yield return new WaitForFixedUpdate();
        }
        _isKnockback = false;
        _knockbackAmount = 0;
        _knockbackDirection = Vector3.zero;
    }

    public void DeathSoundFX()
    {
        // Releasing right after start lets FMOD free the instance once playback ends, so nothing
        // needs to hold it.
        FMOD.Studio.EventInstance fxInstance = FMODUnity.RuntimeManager.CreateInstance(_deathSoundFX);

        fxInstance.start();
        fxInstance.release();
    }

    public void DmgSoundFX()
    {
        FMOD.Studio.EventInstance fxInstance = FMODUnity.RuntimeManager.CreateInstance(_dmgSoundFX);

        fxInstance.start();
        fxInstance.release();
    }

    [PunRPC]
    public void RpcSpeedSync(Int16 speedDebuff, Int16 speedBuff)
    {
        _speedDebuffAmount = speedDebuff;
        _speedBuffAmount = speedBuff;
    }

    [PunRPC]
    public void RpcMaskSync(byte mask)
    {
        _activeEffectMask = (ActiveEffectsMask)mask;
    }

    [PunRPC]
    public void RpcHealthSync(float health)
    {
		// Runs on every client; the previous value decides whether this change was a hit.
		float prevHealth = this.health;
        _health = health;

		_playerVisuals.UpdateHealthBar(this.maxHealth, this._health);

        // Only a drop that leaves health below max counts as a hit; heals and resets to max play
        // nothing.
        if (prevHealth > health && health < maxHealth)
        {
			// Truncated loss, shown as at least 1: dropping from 10 to 9.6 loses 0.4, which
			// displays 1.
			int dmgAmount = (int)(prevHealth - health);
            _playerVisuals.HitParticleEffect(0.65f);
			_playerVisuals.DamageTextParticle (Mathf.Max(1, dmgAmount));
            _playerAnimations.DoHitAnimation();

            if(health <= 0f)
            {
                DeathSoundFX();
            }
            else
            {
                DmgSoundFX();
            }
        }
    }

    public void Respawn()
    {
        ResetStatus();
        // Unlike ResetStatus alone, also broadcasts full health to all clients.
        _photonView.RPC(FurFight.Framework.Constans.RPCMethods.RpcHealthSync.ToString(), PhotonTargets.All, maxHealth);
    }

    /// <summary>
    /// Attributes the damage to this player itself.
    /// </summary>
    public void DoDamage(float damage, Int16 abilityId) { DoDamage(damage, abilityId, this); }

    /// <summary>
    /// Positive damage hurts and negative heals, clamped to [0, maxHealth]: health 30 taking 50
    /// becomes 0; with maxHealth 100, health 90 taking -20 becomes 100.
    /// </summary>
    public void DoDamage(float damage, Int16 abilityId, PlayerStatus abilityOwner)
    {
        if (!isDead)
        {
            // A shield stops all non-negative damage, while negative damage (healing) still
            // passes.
            if (isShield && damage >= 0)
                return;

            float newHealth = Mathf.Clamp(health - damage, 0f, maxHealth);
            // PhotonTargets.All runs the RPC on this client at once, so health below already reads
            // newHealth.
            _photonView.RPC(FurFight.Framework.Constans.RPCMethods.RpcHealthSync.ToString(), PhotonTargets.All, newHealth);

            // On the first hit that reaches zero, startDead is set and a point goes to
            // abilityOwner; the next block then fires in the same call, running the death and
            // clearing startDead.
            if (health <= 0f && !startDead && !isDead)
            {
                startDead = true;
                FurFight.Framework.Services.Container.Get<FurFight.Framework.Managers.GameManager>().AddPoint(abilityOwner, this, abilityId, 1);
            }

            if (health <= 0f && startDead)
            {
                _playerDeath.DoPlayerDeath();
                startDead = false;
            }
        }
    }

    /// <summary>
    /// Latch between the point award and the death call in DoDamage.
    /// </summary>
    private bool startDead = false;

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // The first instantiation data item is the team number.
        SetTeam((int)_photonView.instantiationData[0]);
    }
}
