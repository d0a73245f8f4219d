/*
 * Drives a player's on-screen look: a floating status bar, particle objects, material flashes and
 * scale animations. Awake builds the bar from a Resources prefab: the full one, with cooldown
 * bars, only for a locally owned non-scene view, and a lite one otherwise. It also lays out the
 * health ticks and caches six child effect objects by index. Many public methods start coroutines
 * that step once per frame or per fixed step. DoUpdate, when called, syncs stun, slow and size
 * effects with PlayerStatus flags, and cooldown values arrive through the static
 * PlayerAbilities.UpdateCooldownAction, subscribed in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FurFight.OtherScripts.GUIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class PlayerVisuals : MonoBehaviour {
    private PhotonView _photonView;
    private PlayerStatus _playerStatus;
    private Renderer _playerMainRenderer;
    private Vector3 _defaultPlayerScale;
    private Animator _animator;
    private bool _basicCooldownOn;
    private bool _specialCooldownOn;
    private bool _isBig;
    private Color _damageTextColor;
    /// <summary>
    /// Sprite names searched by GetCharacterImageName; the first entry is the fallback.
    /// </summary>
    private readonly IEnumerable<string> characterImageNames = new List<string> { "HB_Lemur128", "HB_SlowLoris128", "HB_RedPanda128", "HB_Meerkat128" };
    private GameObject _statusBarsContainer;
    private Image _healthBar;
    private Coroutine _healthBarRoutine;
    private Image _basicBar;
    private Image _specialBar;
    private Image _basicBarGlow;
    private Image _basicBarGlowOuter;
    private Image _specialBarGlow;
    private Image _specialBarGlowOuter;
    private Image _charPicture;
    private GameObject _hitEffect;
    /// <summary>
    /// Indexed by the numbers ShowParticle and HideParticle take: 0 HitEffect, 1 Healing, 2 Shield,
    /// 3 Slow, 4 Stun, 5 HitEffectDeath, as filled in Awake.
    /// </summary>
    private GameObject[] _particleEffects;

    public Transform _deathEffectTransform;
    public Transform _playerTextureTransform;
    public Transform _playerModelTransform;

    void Awake() {
        _playerStatus = gameObject.GetComponent<PlayerStatus>();
        _photonView = gameObject.GetComponent<PhotonView>();
        // Takes the first skinned mesh found; all the material effects below act on it.
        _playerMainRenderer = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>()[0];
        // The action is static, so every instance's handler runs on each invocation; instances
        // with lite bars ignore it because their _basicBar stays null.
        PlayerAbilities.UpdateCooldownAction += UpdateCooldown;

        // Only the full bar holds cooldown bars and glows, found by path under Base, so these
        // paths must match the prefab.
        if (_photonView.isMine && !_photonView.isSceneView) {
            _statusBarsContainer = Instantiate(Resources.Load("PlayerStatusBars/HpBar", typeof(GameObject))) as GameObject;
            _basicBar = _statusBarsContainer.transform.Find("Base/BasicCooldown").GetComponent<Image>();
            _specialBar = _statusBarsContainer.transform.Find("Base/SpecialCooldown").GetComponent<Image>();
            _basicBarGlow = _statusBarsContainer.transform.Find("Base/BasicCooldownGlow/Glow").GetComponent<Image>();
            _basicBarGlowOuter = _statusBarsContainer.transform.Find("Base/BasicCooldownGlow/GlowOuter").GetComponent<Image>();
            _specialBarGlow = _statusBarsContainer.transform.Find("Base/SpecialCooldownGlow/Glow").GetComponent<Image>();
            _specialBarGlowOuter = _statusBarsContainer.transform.Find("Base/SpecialCooldownGlow/GlowOuter").GetComponent<Image>();
            _statusBarsContainer.gameObject.GetComponentInParent<Canvas>().worldCamera = CameraController.instance.GetComponentInParent<Camera>();
        } else {
            _statusBarsContainer = Instantiate(Resources.Load("PlayerStatusBars/HpBarLite", typeof(GameObject))) as GameObject;
        }

        _healthBar = _statusBarsContainer.transform.Find("Base/Healthbar").GetComponent<Image>();
        _charPicture = _statusBarsContainer.transform.Find("Base/Picture").GetComponent<Image>();

        // Parented under PlayerEffects and raised 2.22 units, so the bar follows the player.
        _statusBarsContainer.transform.SetParent(transform.Find("PlayerEffects"));
        _statusBarsContainer.transform.localPosition = new Vector3(0f, 2.22f, 0f);

        float maxHealth = _playerStatus.maxHealth;
        float barWidth = _healthBar.transform.GetComponent<RectTransform>().rect.width;
        // One tick per 25 health: with maxHealth 100 and a 200-wide bar, stepCount is 4, barStep
        // 50 and startX -100, so ticks sit at -50, 0 and 50.
        float stepCount = maxHealth / 25;
        float barStep = barWidth / stepCount;
        float startX = -barWidth / 2;
        int tickIndex = 1;

        foreach (Transform child in _healthBar.transform) {
            float newPosX = startX + barStep * tickIndex;
            // In that example the fourth tick would land at 100, the right edge, so it and any
            // further child ticks are hidden.
            if (newPosX >= barWidth / 2) {
                child.gameObject.SetActive(false);
            } else {
                child.localPosition = new Vector3(newPosX, 0.005f, 0);
            }
            tickIndex++;
        }

        _particleEffects = new GameObject[6];
        _particleEffects[0] = transform.Find("PlayerEffects/HitEffect").gameObject;
        _particleEffects[1] = transform.Find("PlayerEffects/Healing").gameObject;
        _particleEffects[2] = transform.Find("PlayerEffects/Shield").gameObject;
        _particleEffects[3] = transform.Find("PlayerEffects/Slow").gameObject;
        _particleEffects[4] = transform.Find("PlayerEffects/Stun").gameObject;
        _particleEffects[5] = transform.Find("PlayerEffects/HitEffectDeath").gameObject;

        _animator = gameObject.GetComponent<Animator>();

        if (_playerStatus._photonView.owner != null) {
            var specialAbilityId = gameObject.GetComponent<PlayerAbilities>()._specialAbility.abilityId;
        }
    }

    void Start() {
        // Strips "(Clone)", "_" and "Bot" from the object name and splits camel case, so
        // "RedPanda(Clone)" becomes "Red Panda".
        var classIdWithWordsSeparatedBySpaces = StringExtensions.SplitCamelCase(StringExtensions.RemoveAll(gameObject.name, "(Clone)", "_", "Bot"));
        var characterImageName = GetCharacterImageName(classIdWithWordsSeparatedBySpaces);
        _charPicture.sprite = Resources.Load<Sprite>("PlayerStatusBars/CharacterImages/" + characterImageName);
    }

    private string GetCharacterImageName(string classId) {
        var characterName = classId.Replace(" ", string.Empty);
        // Spaces are removed again before matching, so "Red Panda" searches for "RedPanda" and
        // finds "HB_RedPanda128"; Contains is case-sensitive, and with no match the first name is
        // used.
        var matchingSprite = characterImageNames.FirstOrDefault(b => b.Contains(characterName));
        return matchingSprite ?? characterImageNames.FirstOrDefault();
    }

    /// <summary>
    /// Takes the next object from SpawnSystem pool 4 and lifts it 0.15 above the given point.
    /// </summary>
    public void PowerupPickupParticle(Vector3 pickupPos) {
        GameObject powerupPickup = SpawnSystem.GetNextObject(4, true);
        powerupPickup.transform.position = new Vector3(pickupPos.x, pickupPos.y + 0.15f, pickupPos.z);
    }

    public void SetDamageTextColor(Color color) {
        _damageTextColor = color;
    }

    /// <summary>
    /// Takes pool 0's next object and starts its text 1.3 above the player, in the color last
    /// passed to SetDamageTextColor.
    /// </summary>
    public void DamageTextParticle(int damage) {
        GameObject damageText_ins = SpawnSystem.GetNextObject(0, true);
        damageText_ins.GetComponent<DamageText>().InitText(damage, _damageTextColor, new Vector3(transform.position.x, transform.position.y + 1.3f, transform.position.z), Vector3.zero, Vector3.zero);
    }

    /// <summary>
    /// Clamped ratio: 30 of 120 health gives 0.25, negative health gives 0 and overheal gives 1.
    /// </summary>
    public void UpdateHealthBar(float maxHealth, float currentHealth) {
        float targetScale = currentHealth / maxHealth;
        targetScale = Mathf.Clamp(targetScale, 0.0f, 1.0f);
        // A bar animation still running is stopped, so it cannot end at its older value.
        if (_healthBarRoutine != null) {
            StopCoroutine(_healthBarRoutine);
        }
        _healthBarRoutine = StartCoroutine(UpdateHealthBarRoutine(_healthBar.fillAmount, targetScale));
    }

    /// <summary>
    /// Animates only downward, lowering fillAmount by 0.035 per frame while above the target, so
    /// 1.0 to 0.25 takes 22 frames; when the target is higher the loop is skipped and the bar jumps
    /// straight to it.
    /// </summary>
    IEnumerator UpdateHealthBarRoutine(float oldScale, float newScale) {
        float tempScale = oldScale;
        while (tempScale > newScale) {
            tempScale -= 0.035f;
            _healthBar.fillAmount = tempScale;
            yield return null;
        }

        _healthBar.fillAmount = newScale;
    }

    public void SetHealthBarColor(Color color) {
        _healthBar.color = color;
    }

    /// <summary>
    /// Toggles the bar's parent, so the picture and any cooldown bars show or hide with it.
    /// </summary>
    public void ShowHealthbar() {
        _healthBar.transform.parent.gameObject.SetActive(true);
    }

    public void HideHealthbar() {
        _healthBar.transform.parent.gameObject.SetActive(false);
    }

    public void ShowParticle(int id) {
        if (_particleEffects[id] != null) {
            _particleEffects[id].SetActive(true);
        }
    }

    public void HideParticle(int id) {
        if (_particleEffects[id] != null) {
            _particleEffects[id].SetActive(false);
        }
    }

    public void ShowParticleDuration(int id, float duration) {
        StartCoroutine(ParticleEffect(id, duration));
    }

    public IEnumerator ParticleEffect(int particleId, float duration) {
        // Seconds become fixed steps, truncated: 0.5 s at a 0.02 s step waits 25 steps before
        // hiding.
        int durationFrames = (int)(duration / Time.fixedDeltaTime);
        ShowParticle(particleId);

        for (int i = 0; i < durationFrames; i++) {
            yield return new WaitForFixedUpdate();
        }
        HideParticle(particleId);
    }

    public void HitParticleEffect(float duration) {
        StartCoroutine(HitParticleRoutine(duration));
    }

    IEnumerator HitParticleRoutine(float duration) {
        int durationFrames = (int)(duration / Time.fixedDeltaTime);
        ShowParticle(0);

        for (int i = 0; i < durationFrames; i++) {
            yield return new WaitForFixedUpdate();
        }
        HideParticle(0);
    }

    public void HitParticleDeathEffect(float duration) {
        StartCoroutine(HitParticleDeathRoutine(duration));
    }

    IEnumerator HitParticleDeathRoutine(float duration) {
        int durationFrames = (int)(duration / Time.fixedDeltaTime);
        ShowParticle(5);

        for (int i = 0; i < durationFrames; i++) {
            yield return new WaitForFixedUpdate();
        }
        HideParticle(5);
    }

    public void HitFlashEffect(float duration, float intensity) {
        StartCoroutine(HitFlashRoutine(duration, intensity));
    }

    IEnumerator HitFlashRoutine(float duration, float intensity) {
        float timer = 0f;
        float currentAmount = 0f;
        float tint = 0f;

        if (_playerMainRenderer.material != null) {
            while (timer < duration) {
                timer += Time.deltaTime;
                // Brightness starts near 1 + duration × intensity and falls to 1 as timer reaches
                // duration; duration 0.2 with intensity 5 starts it near 2.
                currentAmount = (1 - (timer - duration) * intensity);
                // Green and blue rise from about 0.3 to 1.3 while red stays 1, so the model starts
                // red-tinted and ends at or past white.
                tint = (timer / duration) + 0.3f;

                _playerMainRenderer.material.SetColor("_Color", new Color(1, tint, tint, 1));
                _playerMainRenderer.material.SetFloat("_Brightness", currentAmount);
                yield return null;
            }

            _playerMainRenderer.material.SetColor("_Color", new Color(1, 1, 1, 1));
            _playerMainRenderer.material.SetFloat("_Brightness", 1f);
        }
    }

    public void DeathParticleEffect() {
        StartCoroutine(DeathParticleRoutine());
    }

    /// <summary>
    /// Runs 120 fixed steps; the ground effect from pool 1 appears at step 80, and brightness
    /// changes only during steps 70 to 109.
    /// </summary>
    IEnumerator DeathParticleRoutine() {
        var bodyY = 0f;
        for (int i = 0; i < 120; i++) {
            if (i == 80) {
                var groundExplosion_instance = SpawnSystem.GetNextObject(1, true);
                groundExplosion_instance.transform.position = new Vector3(_deathEffectTransform.position.x, _deathEffectTransform.position.y - 0.3f, _deathEffectTransform.position.z);
            }

            if (i >= 70 && i < 110) {
                bodyY = (i - 72) * (i - 68) / 23000f;
                // Brightness falls from about 0.90 at step 70 to about 0.45 at step 109 and is
                // reset to 1 after the loop.
                _playerMainRenderer.material.SetFloat("_Brightness", (1f - (i / 87f - 0.7f)));
            }
            yield return new WaitForFixedUpdate();
        }
        _playerMainRenderer.material.SetFloat("_Brightness", 1f);
    }

    public void RespawnParticleEffect() {
        StartCoroutine(RespawnParticleRoutine());
    }

    /// <summary>
    /// Hides the model 5 units down at brightness 50, waits 20 fixed steps, then raises and dims it
    /// over steps 20 to 41.
    /// </summary>
    IEnumerator RespawnParticleRoutine() {
        _playerModelTransform.localPosition = new Vector3(_playerModelTransform.localPosition.x, -5f, _playerModelTransform.localPosition.z);
        _playerMainRenderer.material.SetFloat("_Brightness", 50f);
        var bodyY = _playerTextureTransform.localPosition.y;
        for (int i = 0; i < 42; i++) {
            if (i >= 20) {
                if (i == 25) {
                    var respawnLight_instance = SpawnSystem.GetNextObject(2, new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z), true);
                }

                // ln((i-19)/22) climbs from about -3.09 at step 20 to 0 at step 41, fastest at
                // first, while brightness goes from 22 down to 1.
                bodyY = Mathf.Log((i - 19) / 22f);
                _playerModelTransform.localPosition = new Vector3(_playerModelTransform.localPosition.x, bodyY, _playerModelTransform.localPosition.z);
                _playerMainRenderer.material.SetFloat("_Brightness", (42 - i));
            }
            yield return new WaitForFixedUpdate();
        }
        _playerModelTransform.localPosition = new Vector3(_playerModelTransform.localPosition.x, 0, _playerModelTransform.localPosition.z);
        _playerMainRenderer.material.SetFloat("_Brightness", 1f);
    }

    public void GetBig() {
        _animator.speed = 0.66f;
        // Stores the scale that GetSmallCoroutine shrinks back to; DoUpdate's _isBig check keeps a
        // second GetBig from overwriting it with the grown scale.
        _defaultPlayerScale = transform.localScale;
        StartCoroutine("GetBigCoroutine");
    }

    IEnumerator GetBigCoroutine() {
        Renderer _playerMainRenderer = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>()[0];

        var defaultBrightness = _playerMainRenderer.material.GetFloat("_Brightness");
        _playerMainRenderer.material.SetColor("_Color", new Color(1, 0.7f, 0.46f, 1));

        for (int i = 0; i < 30; i++) {
            // Sets an absolute uniform scale: a slow i/150 ramp plus a sin(i/2)/17 wobble, about
            // 1.25 at step 29.
            var factor = 1 + (i / 150f + Mathf.Sin(i / 2f) / 17);
            transform.localScale = new Vector3(factor, factor, factor);
            _playerMainRenderer.material.SetFloat("_Brightness", defaultBrightness + 0.15f + Mathf.Sin(i / 2f) * 0.6f);
            yield return new WaitForFixedUpdate();
        }

        var grownScale = transform.localScale.x;

        for (int i = 0; i < 10; i++) {
            // Adds a sin(i/3.33)/3 bounce on the grown scale, ending near 1.39 after ten fixed
            // steps.
            var factor = grownScale + Mathf.Sin(i / 3.33f) / 3;
            transform.localScale = new Vector3(factor, factor, factor);
            yield return new WaitForFixedUpdate();
        }

        _playerMainRenderer.material.SetColor("_Color", new Color(1, 1, 1, 1));
        _playerMainRenderer.material.SetFloat("_Brightness", defaultBrightness);
    }

    public void GetSmall() {
        StartCoroutine("GetSmallCoroutine");
    }

    IEnumerator GetSmallCoroutine() {
        float defaultBrightness = _playerMainRenderer.material.GetFloat("_Brightness");
        _playerMainRenderer.material.SetFloat("_Brightness", defaultBrightness + 1.7f);
        for (int i = 0; i < 15; i++) {
            // Each step cuts the remaining gap to the stored scale by the fraction i/15, so the
            // shrink speeds up and the gap left after 15 steps is negligible.
            var factor = Mathf.Lerp(transform.localScale.x, _defaultPlayerScale.x, i / 15f);
            transform.localScale = new Vector3(factor, factor, factor);
            yield return new WaitForFixedUpdate();
        }

        // While stunned, DoUpdate holds the animator at 0, so speed is restored only when not
        // stopped.
        if (!_playerStatus.isActionStop) {
            _animator.speed = 1f;
        }
        _playerMainRenderer.material.SetFloat("_Brightness", defaultBrightness);
    }

    public void DoUpdate() {
        // Stun freezes the animator and shows effect 4 only while health is above 0; a dead player
        // gets no stun effect.
        if (_playerStatus.isActionStop) {
            if (_playerStatus.health > 0) {
                _animator.speed = 0;
                ShowParticle(4);
            } else {
                HideParticle(4);
            }
        } else {
            // While big, the animation runs at the slowed speed GetBig sets.
            _animator.speed = _isBig ? 0.66f : 1;

            HideParticle(4);
        }

        if (_playerStatus.isSpeedDebuff) {
            if (_playerStatus.health > 0) {
                ShowParticle(3);
            } else {
                HideParticle(3);
            }
        } else {
            HideParticle(3);
        }

        // _isBig records the last applied state, so GetBig and GetSmall start once per change of
        // isDmgBuff rather than on every call.
        if (_playerStatus.isDmgBuff) {
            if (!_isBig) {
                _isBig = true;
                GetBig();
            }
        } else {
            if (_isBig) {
                _isBig = false;

                GetSmall();
            }
        }
    }

    /// <summary>
    /// controlId 1 drives the basic bar and 2 the special bar; any other id is ignored.
    /// </summary>
    public void UpdateCooldown(int controlId, float cooldown) {
        if (_basicBar != null) {
            if (controlId == 1) {
                // A value of 1 or more counts as ready: the first one after a running cooldown
                // fills the bar and starts one glow, and repeats do nothing until a value below 1
                // arrives.
                if (cooldown >= 1) {
                    if (_basicCooldownOn) {
                        _basicBar.fillAmount = cooldown;
                        StartCoroutine(GlowBar(_basicBarGlow, _basicBarGlowOuter));
                        _basicCooldownOn = false;
                    }
                } else {
                    _basicBar.fillAmount = cooldown;
                    _basicCooldownOn = true;
                }
            } else if (controlId == 2) {
                if (cooldown >= 1) {
                    if (_specialCooldownOn) {
                        _specialBar.fillAmount = cooldown;
                        StartCoroutine(GlowBar(_specialBarGlow, _specialBarGlowOuter));
                        _specialCooldownOn = false;
                    }
                } else {
                    _specialBar.fillAmount = cooldown;
                    _specialCooldownOn = true;
                }
            }
        }
    }

    private IEnumerator GlowBar(Image glow, Image glowOuter) {
        glow.gameObject.SetActive(true);
        glowOuter.gameObject.SetActive(true);

        // 32 waits of 1/32 s take about one second; the outer alpha reaches 0 at step 9 and the
        // inner at step 24, and both stay invisible until deactivated.
        for (int i = 0; i < 32; i++) {
            glowOuter.color = new Color(1, 1, 1, 1 - i / 9f);
            glow.color = new Color(1, 1, 1, 1 - i / 24f);
            yield return new WaitForSeconds(0.03125f);
        }

        glow.gameObject.SetActive(false);
        glowOuter.gameObject.SetActive(false);
    }
}
