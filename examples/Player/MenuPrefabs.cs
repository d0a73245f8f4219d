/*
 * Builds the menu's prefabs in code: Register hands Engine a builder for each resource path, and
 * each builder adds viewer components and child parts to the root it is given, passing parts to
 * Tables.Set under viewer member names. Part is the shared step that walks or creates a
 * '/'-separated child path and adds components, and Localized, Loading, Ability and Powerups build
 * common sub-viewers on top of it. FillFactory fills a CharacterFactory with characters, weapons,
 * helmets and their attachment places, loading models from the same Factory/ paths that Register
 * gives builders. UiCall is attached to controls by builders, and its Awake connects the control's
 * event to a method named on a target.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FurFight.Framework.CharactersFactory;
using FurFight.Framework.Localization;
using FurFight.GUI;
using FurFight.GUI.Viewers;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.Player
{
    /// <summary>
    /// The prefabs the main menu instantiates (tiles, rows, toggles, effects), the character models
    /// and items CharacterFactory puts together, and the parts several menu objects share.
    /// </summary>
    internal static class MenuPrefabs
    {
        internal const string StoreItem = "Menu/StoreItemViewer";
        internal const string StatLine = "Menu/StoreStatLineViewer";
        internal const string CharacterToggle = "Menu/ChooseCharacterToggle";
        internal const string LeaderboardItem = "Menu/LeaderboardItemViewer";
        internal const string FriendOnline = "Menu/FriendOnline";
        internal const string FriendInvitation = "Menu/FriendInvitation";
        internal const string Quest = "Menu/QuestViewer";
        internal const string Achievement = "Menu/AchievementViewer";
        internal const string StarsEffect = "Menu/StarsEffect";
        internal const string ScreenShot = "Menu/ScreenShotViewer";
        internal const string Diamond = "Menu/Diamond";
        internal const string ChestEffect = "Menu/ChestEffect";
        internal const string Models = "Factory/";

        /// <summary>
        /// Characters and Meshes are parallel arrays: the mesh name at index i belongs to the
        /// character at index i, and FillFactory also uses that index as characterID.
        /// </summary>
        internal static readonly string[] Characters = { "RedPanda", "Lemur", "SlowLoris", "Meerkat" };
        private static readonly string[] Meshes = { "red_panda", "lemur", "slow_loris", "meerkat" };
        /// <summary>
        /// Spine is the bone chain from the rig root that HatBone and WeaponBone extend; callers
        /// prefix both with the lower-case character name.
        /// </summary>
        private const string Spine = "rig/DEF-spine1/DEF-spine2/DEF-spine3/";
        internal const string HatBone = Spine + "DEF-neck/DEF-head";
        internal const string WeaponBone = Spine + "DEF-shoulder.R/DEF-upper_arm.R/DEF-forearm.R/DEF-hand.R/DEF-weapon.R";

        internal static void Register()
        {
            Engine.RegisterPrefab(StoreItem, StoreItemTile);
            // The stat line viewer gets a localized text part at statTypeText, handed to
            // Tables.Set under the name _statTypeText.
            Engine.RegisterPrefab(StatLine, root => Tables.Set(root.AddComponent<StoreStatLineViewer>(), "_statTypeText", Localized(root, "statTypeText")));
            Engine.RegisterPrefab(CharacterToggle, root => root.AddComponent<ChooseCharacterToggle>());
            Engine.RegisterPrefab(LeaderboardItem, root => root.AddComponent<LeaderboardItemViewer>());
            Engine.RegisterPrefab(FriendOnline, root => root.AddComponent<FriendViewer>());
            Engine.RegisterPrefab(FriendInvitation, root => root.AddComponent<FriendViewer>());
            Engine.RegisterPrefab(Quest, root => Tables.Set(root.AddComponent<QuestViewer>(), "collectButton", CollectButton(root)));
            Engine.RegisterPrefab(Achievement, root => Tables.Set(root.AddComponent<AchievementViewer>(), "collectButton", CollectButton(root)));
            // The two effect prefabs, and the weapon and helmet models below, are registered with
            // builders that add nothing.
            Engine.RegisterPrefab(StarsEffect, root => { });
            Engine.RegisterPrefab(ScreenShot, ScreenShotTile);
            Engine.RegisterPrefab(Diamond, root => root.AddComponent<CoinGUI>());
            Engine.RegisterPrefab(ChestEffect, root => { });
            for (int i = 0; i < Characters.Length; i++)
            {
                // Copying the name into a loop-local variable gives each lambda its own value;
                // capturing i instead would leave every builder reading Characters[4] after the
                // loop ends.
                string character = Characters[i];
                Engine.RegisterPrefab(Models + character, root => Model(root.AddComponent<Animator>().gameObject, character));
                // These paths match the ids FillFactory builds, such as Factory/RedPanda-Weapon001
                // for n = 1.
                Engine.RegisterPrefab(Models + character + "-Weapon001", root => { });
                Engine.RegisterPrefab(Models + character + "-Weapon002", root => { });
            }

            Engine.RegisterPrefab(Models + "Helmet001", root => { });
            Engine.RegisterPrefab(Models + "Helmet002", root => { });
        }

        /// <summary>
        /// The object at a '/'-separated path below parent (made as needed), with the components.
        /// Unlike Tables.Object it works in prefabs and leaves the object out of WireByName.
        /// </summary>
        internal static GameObject Part(GameObject parent, string path, params Type[] components)
        {
            Transform current = parent.transform;
            // Each segment is looked up among the current object's direct children and created
            // only if absent: for "a/b" with a present and b missing, a is reused and b is made
            // under it.
            foreach (string name in path.Split('/'))
            {
                Transform child = current.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    // Passing false keeps the new child's local position, rotation and scale at
                    // their defaults instead of preserving a world position.
                    child.SetParent(current, false);
                }

                current = child;
            }

            // Components are added on every call, even when the whole path already existed.
            foreach (Type type in components)
            {
                current.gameObject.AddComponent(type);
            }

            return current.gameObject;
        }

        internal static T Part<T>(GameObject parent, string path) where T : Component
        {
            // GetComponent returns the first T on the object, which is an existing one if the part
            // already had a T before this call.
            return Part(parent, path, typeof(T)).GetComponent<T>();
        }

        internal static T Load<T>(string path) where T : Component
        {
            // The resource must exist at path, since the result of Resources.Load is used without
            // a null check.
            return Resources.Load<GameObject>(path).GetComponent<T>();
        }

        internal static LocalizedText Localized(GameObject parent, string path)
        {
            return Part(parent, path, typeof(Text), typeof(LocalizedText)).GetComponent<LocalizedText>();
        }

        internal static LoadingViewer Loading(GameObject parent, string path)
        {
            var viewer = Part<LoadingViewer>(parent, path);
            // The animation part sits below the loading viewer's own object, so its path is
            // relative to the viewer, not to parent.
            Tables.Set(viewer, "loaddingAnimation", Part<DOTweenAnimation>(viewer.gameObject, "loaddingAnimation"));
            return viewer;
        }

        internal static AbilityViewer Ability(GameObject parent, string path)
        {
            var viewer = Part<AbilityViewer>(parent, path);
            // Title and description are both localized texts made directly under the ability
            // viewer.
            Tables.Set(viewer, "abilityTitle", Localized(viewer.gameObject, "abilityTitle"));
            Tables.Set(viewer, "abilityDescription", Localized(viewer.gameObject, "abilityDescription"));
            return viewer;
        }

        /// <summary>
        /// Three slots, as many as the powerups a character has equipped (GameConstants.DEFAULT_POWERUPS).
        /// </summary>
        internal static PowerupsViewer Powerups(GameObject parent, string path)
        {
            var viewer = Part<PowerupsViewer>(parent, path);
            var slots = new List<PowerupViewer>();
            // Slots are named powerup1 to powerup3, each with its own Image and Button child named
            // viewerButton.
            for (int i = 1; i <= 3; i++)
            {
                var slot = Part<PowerupViewer>(viewer.gameObject, "powerup" + i);
                Tables.Set(slot, "viewerButton", Part(slot.gameObject, "viewerButton", typeof(Image), typeof(Button)).GetComponent<Button>());
                slots.Add(slot);
            }

            // The whole list of slots is passed at once, in order powerup1 first.
            Tables.Set(viewer, "powerupsVieweres", slots);
            return viewer;
        }

        /// <summary>
        /// A character model as CharacterFactory and the abilities walk it: body and eyes renderers,
        /// head and right-hand bones, below the character's name in lower case.
        /// </summary>
        internal static void Model(GameObject root, string character)
        {
            // For "RedPanda" this makes redpanda/red_panda and redpanda/red_panda_eyes with
            // skinned mesh renderers, plus the head and right weapon bone chains under redpanda.
            string body = RendererPath(character);
            Part(root, body, typeof(SkinnedMeshRenderer));
            Part(root, body + "_eyes", typeof(SkinnedMeshRenderer));
            Part(root, character.ToLower() + "/" + HatBone);
            Part(root, character.ToLower() + "/" + WeaponBone);
        }

        internal static string RendererPath(string character)
        {
            // The character must be listed in Characters; an unknown name gives IndexOf -1, and
            // indexing Meshes with it throws.
            return character.ToLower() + "/" + Meshes[Array.IndexOf(Characters, character)];
        }

        /// <summary>
        /// The four characters with their preview models, and the helmets and weapons of the store:
        /// a weapon in its character's right hand, a helmet on any character's head.
        /// </summary>
        internal static void FillFactory(CharacterFactory factory)
        {
            var characters = new List<CharacterFactory.CharacterStruct>();
            var helmets = new List<CharacterFactory.HelmetStruct>();
            var weapons = new List<CharacterFactory.WeaponStruct>();
            var places = new List<AssetData>();
            for (int i = 0; i < Characters.Length; i++)
            {
                string name = Characters[i];
                // Enum.Parse needs a CharactersList member named "_" plus the character name, such
                // as _RedPanda, and throws ArgumentException otherwise.
                var owner = (CharacterFactory.CharactersList)Enum.Parse(typeof(CharacterFactory.CharactersList), "_" + name);
                characters.Add(new CharacterFactory.CharacterStruct
                {
                    characterID = i, storeID = name + "-Character", characterName = name,
                    animatorOnlyObject = Resources.Load<GameObject>(Models + name), rendererPath = RendererPath(name)
                });
                for (int n = 1; n <= 2; n++)
                {
                    // The id is built by string concatenation, so it reads Weapon001 and Weapon002
                    // only while n stays below 10.
                    string weaponId = name + "-Weapon00" + n;
                    weapons.Add(new CharacterFactory.WeaponStruct
                    {
                        assetID = places.Count, storeID = weaponId, weaponName = weaponId,
                        weaponObject = Resources.Load<GameObject>(Models + weaponId), selectedCharacter = owner
                    });
                    // assetID above was read from places.Count before this Add, so each weapon
                    // shares its id with the place added right after it: RedPanda gets 0 and 1,
                    // Lemur 2 and 3, up to 7 for Meerkat.
                    places.Add(new AssetData { assetID = places.Count, characterID = i, weaponPath = name.ToLower() + "/" + WeaponBone, scaX = 1f, scaY = 1f, scaZ = 1f });
                }
            }

            // A helmet fits every character (as bots' plain Helmet00N do): one place on each head.
            for (int n = 1; n <= 2; n++)
            {
                // One id is shared by the helmet and all four of its places: after the eight
                // weapon places, Helmet001 gets 8 and Helmet002 gets 12, so dataList ends with 16
                // entries.
                int asset = places.Count;
                helmets.Add(new CharacterFactory.HelmetStruct
                {
                    assetID = asset, storeID = "Helmet00" + n, helmetName = "Helmet00" + n,
                    helmeObject = Resources.Load<GameObject>(Models + "Helmet00" + n), selectedCharacter = CharacterFactory.CharactersList.All
                });
                for (int i = 0; i < Characters.Length; i++)
                {
                    places.Add(new AssetData { assetID = asset, characterID = i, hatPath = Characters[i].ToLower() + "/" + HatBone, scaX = 1f, scaY = 1f, scaZ = 1f });
                }
            }

            // The factory's arrays are replaced, not appended to.
            factory.characters = characters.ToArray();
            factory.helmets = helmets.ToArray();
            factory.weapons = weapons.ToArray();
            factory.dataList = places;
        }

        /// <summary>
        /// A store tile: image, lock, selection mark and price; tapping it selects it.
        /// </summary>
        private static void StoreItemTile(GameObject root)
        {
            var viewer = root.AddComponent<StoreItemViewer>();
            Tables.Set(viewer, "currencyViewer", Part<CurrencyViewer>(root, "currencyViewer"));
            // The Button must be on the root before UiCall's Awake runs, since Awake picks the
            // event to wire by which control it finds.
            root.AddComponent<Button>();
            UiCall.Add(root, viewer, "Select");
        }

        private static void ScreenShotTile(GameObject root)
        {
            var viewer = root.AddComponent<ScreenShotViewer>();
            Tables.Set(viewer, "loadingViewer", Loading(root, "loadingViewer"));
            root.AddComponent<Button>();
            UiCall.Add(root, viewer, "OnItemClicked");
        }

        private static AchievementCollectButton CollectButton(GameObject root)
        {
            var button = Part<AchievementCollectButton>(root, "collectButton");
            // The effect is loaded from its registered path and handed over as a Transform.
            Tables.Set(button, "starsEffect", Resources.Load<GameObject>(StarsEffect).transform);
            return button;
        }
    }

    /// <summary>
    /// Stands in for a call saved on a Button, Toggle, Dropdown or InputField in a scene or prefab
    /// file: on Awake it adds target.method to the control's event, passing the new value when the
    /// method takes one. Instantiated copies keep it, pointing at their own target.
    /// </summary>
    internal sealed class UiCall : MonoBehaviour
    {
        /// <summary>
        /// Both fields are serialized so that Instantiate copies them into each copy of the prefab.
        /// </summary>
        [SerializeField]
        private Component target;

        [SerializeField]
        private string method;

        internal static void Add(GameObject control, Component target, string method)
        {
            UiCall call = control.AddComponent<UiCall>();
            call.target = target;
            call.method = method;
        }

        private void Awake()
        {
            // Checks run in this order and only the first control found is wired, so an object
            // with both a Button and a Toggle gets only the click.
            if (GetComponent<Button>() != null)
            {
                // Clicks carry no value, so the method is invoked without an argument.
                GetComponent<Button>().onClick.AddListener(() => Engine.Invoke(target, method));
            }
            else if (GetComponent<Toggle>() != null)
            {
                GetComponent<Toggle>().onValueChanged.AddListener(value => Call(value));
            }
            else if (GetComponent<Dropdown>() != null)
            {
                GetComponent<Dropdown>().onValueChanged.AddListener(value => Call(value));
            }
            else if (GetComponent<InputField>() != null)
            {
                GetComponent<InputField>().onValueChanged.AddListener(value => Call(value));
            }
        }

        private void Call(object value)
        {
            // Engine.Invoke reports false when the call with a value does not go through, and the
            // method is then invoked with no argument; a Toggle change to true, for example, first
            // tries method(true).
            if (!Engine.Invoke(target, method, value))
            {
                Engine.Invoke(target, method);
            }
        }
    }
}
