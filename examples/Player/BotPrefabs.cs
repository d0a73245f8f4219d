/*
 * Registers one bot prefab path per menu character and adds bot-only weapons and helmets to a
 * character factory. Each bot is first built as the shared character with the player-only parts
 * left out, then gets navigation, AI movement, AI death, the AI controller and the utility AI.
 * Item addition appends store entries, plus the attachment data they point to, to the factory's
 * own data list.
 */
using System;
using System.Collections.Generic;
using Apex.AI.Components;
using FurFight.AI;
using FurFight.Framework.CharactersFactory;
using UnityEngine;

namespace FurFight.Player
{
    /// <summary>
    /// The bots GameManager spawns as "BotCharacters/_{class}Bot": the class's character without a
    /// player's input, movement and death, driven by PlayerAIController through the Apex AI in
    /// Resources/AI/BotAI.json, walking with a NavMeshAgent; and the items bots are given.
    /// </summary>
    internal static class BotPrefabs
    {
        /// <summary>
        /// The resource path of the AI definition, handed to UtilityAIComponent.aiName.
        /// </summary>
        internal const string AI = "AI/BotAI";
        /// <summary>
        /// For "Lemur" this gives "BotCharacters/_LemurBot".
        /// </summary>
        internal const string PathFormat = "BotCharacters/_{0}Bot";

        internal static void Register()
        {
            foreach (string character in MenuPrefabs.Characters)
            {
                // Each lambda captures its own iteration's character, so each path builds its own
                // model.
                Engine.RegisterPrefab(string.Format(PathFormat, character), root => Bot(root, character));
            }
        }

        private static void Bot(GameObject root, string character)
        {
            // bot = true stops BuildCharacter before the player parts, and the AI parts below take
            // their place.
            CharacterPrefabs.BuildCharacter(root, character, true);
            root.AddComponent<NavMeshAgent>();
            // Same movement values as a player: speed 5, backward factor 0.7.
            root.AddComponent<PlayerAIMovement>().movementProperties = new PlayerMovementProperties { movementSpeed = 5f, backMoveCoeficient = 0.7f };
            var death = root.AddComponent<PlayerAIDeath>();
            death.rend = root.transform.Find(MenuPrefabs.RendererPath(character)).GetComponent<SkinnedMeshRenderer>();
            death.meshObject = root.transform.Find(character.ToLower());
            root.AddComponent<PlayerAIController>().AIDifficulty = PlayerAIController.AIDifficulties.Medium;
            root.AddComponent<UtilityAIComponent>().aiName = AI;
        }

        internal static void AddBotItems(CharacterFactory factory)
        {
            // Weapons and helmets are copied into lists and written back as arrays at the end;
            // dataList is appended in place.
            var weapons = new List<CharacterFactory.WeaponStruct>(factory.weapons);
            var helmets = new List<CharacterFactory.HelmetStruct>(factory.helmets);
            List<AssetData> places = factory.dataList;
            for (int i = 0; i < factory.characters.Length; i++)
            {
                string name = factory.characters[i].characterName;
                // Enum.Parse throws unless "_" + name is a member, e.g. "Lemur" needs _Lemur.
                var owner = (CharacterFactory.CharactersList)Enum.Parse(typeof(CharacterFactory.CharactersList), "_" + name);
                for (int n = 3; n <= 4; n++)
                {
                    // e.g. "Lemur-Weapon003", loaded from Weapons/.
                    string id = name + "-Weapon00" + n;
                    weapons.Add(new CharacterFactory.WeaponStruct
                    {
                        assetID = places.Count, storeID = id, weaponName = id,
                        weaponObject = Resources.Load<GameObject>(CharacterPrefabs.Weapons + id), selectedCharacter = owner
                    });
                    // places.Count is read before each Add, so a weapon and its own AssetData
                    // share one new index. With 10 entries, Weapon003 gets 10 and Weapon004 gets
                    // 11.
                    places.Add(new AssetData { assetID = places.Count, characterID = i, weaponPath = name.ToLower() + "/" + MenuPrefabs.WeaponBone, scaX = 1f, scaY = 1f, scaZ = 1f });
                }
            }

            for (int n = 1; n <= 8; n++)
            {
                // All of one helmet's entries share a single asset id. With N entries and four
                // characters, Helmet001 adds entries N to N+3, all with assetID N, and Helmet002
                // starts at N+4.
                int asset = places.Count;
                string id = "Helmet00" + n;
                helmets.Add(new CharacterFactory.HelmetStruct
                {
                    assetID = asset, storeID = id, helmetName = id,
                    helmeObject = Resources.Load<GameObject>(CharacterPrefabs.Helmets + id), selectedCharacter = CharacterFactory.CharactersList.All
                });
                for (int i = 0; i < factory.characters.Length; i++)
                {
                    places.Add(new AssetData { assetID = asset, characterID = i, hatPath = factory.characters[i].characterName.ToLower() + "/" + MenuPrefabs.HatBone, scaX = 1f, scaY = 1f, scaZ = 1f });
                }
            }

            factory.weapons = weapons.ToArray();
            factory.helmets = helmets.ToArray();
        }
    }
}
