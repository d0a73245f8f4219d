/*
 * Registers every prefab path a round instantiates with a builder that assembles the object from
 * components and named child parts. The character builder adds shared parts in a fixed order
 * (model, effect children, status, visuals, animations, abilities, network movement), then either
 * stops for a bot or adds the player's input, movement, death and controller. Abilities and
 * powerups share one helper that sets common fields and then applies name/value pairs. Status
 * bars, damage digits, effects, projectiles, trails and item meshes each have their own small
 * builder.
 */
using System;
using System.Collections.Generic;
using FurFight.Gameplay.Abilities.Powerups;
using MeltaRa.Effects.Trails;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.Player
{
    /// <summary>
    /// The prefabs of a round: the four playable characters GameManager instantiates as "_" + name (ability
    /// ids as in AbilitiesIconTable, inspector values the ability tables do not set), their status bars,
    /// the powerups holder the character records name, projectiles (last child = the visual hidden on
    /// impact), weapon trails, weapon and helmet meshes for the arena's CharacterFactory, and the effects
    /// SpawnSystem pools (they switch themselves off). Characters are on layer 9 and walls on layer 0, the
    /// abilities' mask (513).
    /// </summary>
    internal static class CharacterPrefabs
    {
        internal const int PlayerLayer = 9;
        internal const string HpBar = "PlayerStatusBars/HpBar";
        internal const string HpBarLite = "PlayerStatusBars/HpBarLite";
        internal const string Holder = "Powerups/PowerupsHolder";
        internal const string Weapons = "Weapons/";
        internal const string Helmets = "Helmets/";
        private const string Arrow = "Projectiles/Arrow";
        private const string ChargedArrow = "Projectiles/ChargedArrow";
        private const string Knife = "Projectiles/Knife";
        private const string Coconut = "Projectiles/Coconut";
        private const string Trail = "Effects/WeaponTrail";
        /// <summary>
        /// Each of these is built through Effect, so it gets the self-deactivating component.
        /// </summary>
        private static readonly string[] PooledEffects = { "GroundExplosion", "RespawnLight", "PowerupNearCloud", "PowerupPickup", "CoconutExplosion", "BlinkDisappear" };
        /// <summary>
        /// Children under PlayerEffects, each a particle system switched off at build.
        /// </summary>
        private static readonly string[] EffectChildren = { "HitEffect", "Healing", "Shield", "Slow", "Stun", "HitEffectDeath" };

        internal static void Register()
        {
            foreach (string character in MenuPrefabs.Characters)
            {
                // The lambda captures this iteration's character. Each character also registers
                // Weapon001 to Weapon004, and all item meshes share the Model builder.
                Engine.RegisterPrefab("_" + character, root => BuildCharacter(root, character, false));
                for (int n = 1; n <= 4; n++)
                {
                    Engine.RegisterPrefab(Weapons + character + "-Weapon00" + n, Model);
                }
            }

            for (int n = 1; n <= 8; n++)
            {
                Engine.RegisterPrefab(Helmets + "Helmet00" + n, Model);
            }

            // HpBar gets the cooldown bars and HpBarLite does not.
            Engine.RegisterPrefab(HpBar, root => StatusBars(root, true));
            Engine.RegisterPrefab(HpBarLite, root => StatusBars(root, false));
            Engine.RegisterPrefab(Holder, PowerupsHolder);
            Engine.RegisterPrefab("Effects/DamageText", DamageDigits);
            foreach (string effect in PooledEffects)
            {
                Engine.RegisterPrefab("Effects/" + effect, root => Effect(root));
            }

            // These two get only a particle system, without Effect's self-deactivation.
            Engine.RegisterPrefab("Effects/BlinkAoe", root => root.AddComponent<ParticleSystem>());
            Engine.RegisterPrefab("Effects/FrostNova", root => root.AddComponent<ParticleSystem>());
            foreach (string projectile in new[] { Arrow, ChargedArrow, Knife, Coconut })
            {
                Engine.RegisterPrefab(projectile, Projectile);
            }

            Engine.RegisterPrefab(Trail, WeaponTrail);
        }

        /// <summary>
        /// A character as the round spawns it. bot = false adds what only a player's own character has
        /// (input, movement, controller, PlayerDeath); a bot prefab adds PlayerAIController,
        /// UtilityAIComponent, NavMeshAgent, PlayerAIMovement and PlayerAIDeath after this. input picks
        /// the IPlayerInput (PlayerInput unless given, e.g. PlayerInputTutorial).
        /// </summary>
        internal static void BuildCharacter(GameObject root, string characterName, bool bot, Type input = null)
        {
            root.tag = "Player";
            root.layer = PlayerLayer;
            var view = root.AddComponent<PhotonView>();
            // With the controller's default height of 2, a centre 1 up puts the capsule's bottom
            // at the root's origin.
            root.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
            root.AddComponent<Animator>();
            // The model has to exist before the Find calls below, which take both renderers from
            // it.
            MenuPrefabs.Model(root, characterName);
            string model = characterName.ToLower();
            var body = root.transform.Find(MenuPrefabs.RendererPath(characterName)).GetComponent<SkinnedMeshRenderer>();
            // The eyes renderer's path is the body's path plus "_eyes".
            var eyes = root.transform.Find(MenuPrefabs.RendererPath(characterName) + "_eyes").GetComponent<SkinnedMeshRenderer>();
            foreach (string effect in EffectChildren)
            {
                MenuPrefabs.Part(root, "PlayerEffects/" + effect, typeof(ParticleSystem)).SetActive(false);
            }

            // Found by path after the loop created it.
            root.transform.Find("PlayerEffects/Stun").gameObject.AddComponent<StunEffectRotation>();

            // Replacing the last segment "/DEF-weapon.R" with "/HandEffect" puts the hand effect
            // beside the weapon bone, under the same parent. It self-deactivates like the pooled
            // effects and starts switched off.
            GameObject hand = Effect(MenuPrefabs.Part(root, model + "/" + MenuPrefabs.WeaponBone.Replace("/DEF-weapon.R", "/HandEffect")));
            hand.SetActive(false);

            var status = root.AddComponent<PlayerStatus>();
            status.maxHealth = 100f;
            status._deathSoundFX = "event:/characters/death";
            status._dmgSoundFX = "event:/characters/damage";
            var visuals = root.AddComponent<PlayerVisuals>();
            visuals._deathEffectTransform = MenuPrefabs.Part(root, "PlayerEffects/DeathEffect").transform;
            visuals._playerTextureTransform = body.transform;
            visuals._playerModelTransform = root.transform.Find(model);
            var animations = root.AddComponent<PlayerAnimations>();
            animations._eyesBone = eyes.transform;
            animations._eyesMaterial = eyes;
            var abilities = root.AddComponent<PlayerAbilities>();
            // SlowLoris's coconut ability takes the hand effect built above.
            Abilities(root, characterName, abilities, hand);
            // The view observes PlayerNetworkMovement for players and bots alike, since this runs
            // before the bot return.
            view.ObservedComponents.Add(root.AddComponent<PlayerNetworkMovement>());
            if (bot)
            {
                return;
            }

            // PlayerInput is used unless another type is passed in.
            root.AddComponent(input ?? typeof(PlayerInput));
            root.AddComponent<PlayerMovement>().movementProperties = new PlayerMovementProperties { movementSpeed = 5f, backMoveCoeficient = 0.7f };
            var death = root.AddComponent<PlayerDeath>();
            death.rend = body;
            death.meshObject = root.transform.Find(model);
            root.AddComponent<PlayerController>();
        }

        private static void Abilities(GameObject root, string character, PlayerAbilities abilities, GameObject hand)
        {
            // Ids go up by tens per character: Lemur 0 and 1, SlowLoris 10 and 11, RedPanda 20 and
            // 21, Meerkat 30 and 31. Any other name throws when its prefab is built.
            switch (character)
            {
                case "Lemur":
                    abilities._basicAbility = AddAbility<MultiShot>(root, 0, "LemurBasic", 0.8f, true, "_projectilePrefab", Load(Arrow), "minDamage", 8f, "maxDamage", 11f,
                        "projectileVelocity", 18f, "projectileRange", 8f, "numberOfProjectiles", 3, "angle", 30f, "projectileWidth", 0.3f);
                    abilities._specialAbility = AddAbility<ChargedShot>(root, 1, "LemurSpecial", 6f, true, "_projectilePrefab", Load(ChargedArrow), "minDamage", 15f, "maxDamage", 20f,
                        "projectileVelocity", 22f, "projectileRange", 9f, "numberOfProjectiles", 5, "angle", 40f, "projectileWidth", 0.4f, "stunDuration", 1f);
                    break;
                case "SlowLoris":
                    abilities._basicAbility = AddAbility<ThrowCoconut>(root, 10, "SlowLorisBasic", 1.2f, false, "_projectilePrefab", Load(Coconut), "_explosionPrefab", Load("Effects/CoconutExplosion"),
                        "_handEffectPrefab", hand, "minDamage", 14f, "maxDamage", 18f, "throwRange", 7f, "areaOfEffect", 2f, "delayTime", 0.1f, "airTime", 0.6f);
                    abilities._specialAbility = AddAbility<Blink>(root, 11, "SlowLorisSpecial", 7f, false, "_aoePrefab", Load("Effects/BlinkAoe"), "_disappearPrefab", Load("Effects/BlinkDisappear"),
                        "teleportRange", 6f, "minDamage", 15f, "maxDamage", 20f, "aoe", 2.5f, "aoeDuration", 0.5f);
                    break;
                case "RedPanda":
                    abilities._basicAbility = AddAbility<Dagger>(root, 20, "RedPandaBasic", 0.9f, true, "weaponTrailPrefab", Load(Trail), "dashRange", 2.5f, "dashVelocity", 15f,
                        "minDamage", 12f, "maxDamage", 16f, "abilityRange", 2f, "numberOfRaycasts", 3, "angle", 30f);
                    abilities._specialAbility = AddAbility<FanOfKnives>(root, 21, "RedPandaSpecial", 6f, true, "_projectilePrefab", Load(Knife), "minDamage", 10f, "maxDamage", 14f,
                        "projectileVelocity", 20f, "projectileRange", 7f, "numberOfProjectiles", 5, "angle", 60f, "projectileWidth", 0.3f);
                    break;
                case "Meerkat":
                    abilities._basicAbility = AddAbility<TwoHander>(root, 30, "MeerkatBasic", 1f, true, "weaponTrailPrefab", Load(Trail), "minDamage", 16f, "maxDamage", 22f,
                        "abilityRange", 2.5f, "numberOfRaycasts", 5, "angle", 90f);
                    abilities._specialAbility = AddAbility<Charge>(root, 31, "MeerkatSpecial", 7f, true, "weaponTrailPrefab", Load(Trail), "chargeRange", 6f, "chargeVelocity", 18f,
                        "minDamage", 20f, "maxDamage", 25f, "numberOfRaycasts", 3, "angle", 40f, "stunDuration", 1f);
                    break;
                default:
                    throw new ArgumentException("no abilities for " + character);
            }
        }

        /// <summary>
        /// Sets the fields every ability shares, then the type-specific ones from fields, which
        /// alternate name and value and so must hold an even count.
        /// </summary>
        private static T AddAbility<T>(GameObject root, short id, string icon, float cooldown, bool normalizeAim, params object[] fields) where T : Ability
        {
            T ability = root.AddComponent<T>();
            ability.abilityId = id;
            ability.cooldown = cooldown;
            ability.normalizeAim = normalizeAim;
            ability.hasParticles = true;
            // e.g. icon "LemurBasic" loads "Icons/Abilities/LemurBasic".
            ability._abilityUISprite = Resources.Load<Sprite>("Icons/Abilities/" + icon);
            for (int i = 0; i < fields.Length; i += 2)
            {
                // Pairs are applied in order, so a name given twice keeps its last value.
                Tables.Set(ability, (string)fields[i], fields[i + 1]);
            }

            return ability;
        }

        private static void PowerupsHolder(GameObject root)
        {
            root.AddComponent<PhotonView>();
            root.AddComponent<PowerupsHolder>();
            // Powerup ids are 100 to 103, clear of the character ability ids.
            AddPowerup<QuadDamage>(root, 100, "duration", 4f, "buffStrength", 50);
            AddPowerup<FrostNova>(root, 101, "_projectilePrefab", Load("Effects/FrostNova"), "minDamage", 10f, "maxDamage", 10f, "abilityDuration", 1f, "startAoe", 1f, "aoe", 5f);
            AddPowerup<Shield>(root, 102, "duration", 2f, "buffStrength", 100);
            AddPowerup<Healthpack>(root, 103, "duration", 0.75f, "healAmount", 30f);
        }

        private static void AddPowerup<T>(GameObject root, short id, params object[] fields) where T : Ability
        {
            // The icon is the type's name, e.g. "QuadDamage", with cooldown 1 and no aim
            // normalising.
            T powerup = AddAbility<T>(root, id, typeof(T).Name, 1f, false, fields);
            powerup.isPowerup = true;
            powerup.isInstant = true;
        }

        private static void StatusBars(GameObject root, bool full)
        {
            root.AddComponent<Canvas>();
            root.AddComponent<global::HpBar>();
            // A 200 by 20 health bar with four 2-wide ticks as its children, plus a 40 by 40
            // picture.
            GameObject health = Bar(root, "Base/Healthbar", 200f, 20f);
            for (int i = 1; i <= 4; i++)
            {
                Bar(health, "Tick" + i, 2f, 20f);
            }

            Bar(root, "Base/Picture", 40f, 40f);
            if (!full)
            {
                return;
            }

            foreach (string bar in new[] { "Basic", "Special" })
            {
                Bar(root, "Base/" + bar + "Cooldown", 200f, 8f);
                // The inner glow is 200 by 8 and the outer 210 by 12, both hidden at build.
                Bar(root, "Base/" + bar + "CooldownGlow/Glow", 200f, 8f).SetActive(false);
                Bar(root, "Base/" + bar + "CooldownGlow/GlowOuter", 210f, 12f).SetActive(false);
            }
        }

        private static GameObject Bar(GameObject parent, string path, float width, float height)
        {
            GameObject image = MenuPrefabs.Part(parent, path, typeof(RectTransform), typeof(Image));
            ((RectTransform)image.transform).sizeDelta = new Vector2(width, height);
            return image;
        }

        private static void DamageDigits(GameObject root)
        {
            var text = root.AddComponent<DamageText>();
            // Index i holds the sprite for digit i, loaded from Effects/Digits/0 to 9.
            var digits = new Sprite[10];
            for (int i = 0; i < digits.Length; i++)
            {
                digits[i] = Resources.Load<Sprite>("Effects/Digits/" + i);
            }

            // Four places, Digit1 to Digit4.
            var places = new Transform[4];
            for (int i = 0; i < places.Length; i++)
            {
                places[i] = MenuPrefabs.Part(root, "Digit" + (i + 1), typeof(SpriteRenderer)).transform;
            }

            text.damageSprites = digits;
            text.damageObjects = places;
        }

        private static GameObject Effect(GameObject root)
        {
            // Set to deactivate instead of destroy, so the object stays reusable.
            root.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
            return root;
        }

        private static void Projectile(GameObject root)
        {
            // The root's particle system loops.
            root.AddComponent<ParticleSystem>().loop = true;
            MenuPrefabs.Part(root, "Trail", typeof(ParticleSystem));
            // Mesh is added after Trail so it ends up as the last child.
            MenuPrefabs.Part(root, "Mesh", typeof(MeshFilter), typeof(MeshRenderer));
        }

        private static void WeaponTrail(GameObject root)
        {
            root.AddComponent<SmoothTrail>();
            root.AddComponent<WeaponTrailVisuals>();
            MenuPrefabs.Part(root, "Glow", typeof(ParticleSystem));
        }

        private static void Model(GameObject root)
        {
            root.AddComponent<MeshFilter>();
            root.AddComponent<MeshRenderer>();
        }

        /// <summary>
        /// Resources.Load returns null when nothing is at the path.
        /// </summary>
        private static GameObject Load(string path)
        {
            return Resources.Load<GameObject>(path);
        }
    }
}
