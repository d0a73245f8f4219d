using System;
using System.IO;
using System.Linq;
using FurFight.Framework.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J06-J08: the collection's tiles, equipping, unlocking and upgrading, and the powerup loadout.
    /// </summary>
    public sealed class StoreTests
    {
        private const string Store = "click Canvas/StoreWindow/";
        private const string Tile = Store + "storeCategoryView/content/StoreItemViewer(Clone)#";
        private const string TilePrice = "StoreItemViewer(Clone)/currencyViewer/costText";
        private const string Model = "click Canvas/StoreWindow/storeCharacterViewer/objectsToHide/RedPanda(Clone)/redpanda/rig/DEF-spine1/DEF-spine2/DEF-spine3/";
        private const string Weapon002 = Model + "DEF-shoulder.R/DEF-upper_arm.R/DEF-forearm.R/DEF-hand.R/DEF-weapon.R/RedPanda-Weapon002(Clone)";
        private const string Helmet002 = Model + "DEF-neck/DEF-head/Helmet002(Clone)";

        /// <summary>
        /// Locked tiles show their price; owned gear picked for a character goes on the preview
        /// (tapping a model that is not there fails) and is still equipped after a restart (J06).
        /// </summary>
        [Fact]
        public void EquippedGearIsPreviewedAndKeptAfterARestart()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Gwen"));
            Grant(run, "Gwen", "Lemur-Character", "RedPanda-Weapon002", "Helmet002", "RedPanda-Skin002");

            string output = run.Run(Steps.Start("tap MenuGUI.ToStoreWindow", "print",
                Store + "weaponToggle", Tile + 2, Store + "helmetToggle", Tile + 2, Store + "skinToggle", Tile + 2,
                Weapon002, Helmet002, Store + "characterToggle", Tile + 2));

            Assert.DoesNotContain("command failed", output);
            Assert.Equal(2, Count(output.Split("== scene")[1], TilePrice));
            JObject saved = JObject.Parse((string)JObject.Parse(run.PlayerPrefs())["UserEquipments"]);
            Assert.Equal("Lemur", (string)saved["Current"]["CharacterName"]);

            output = run.Run(Steps.Start("tap MenuGUI.ToStoreWindow", "print", Tile + 1, Store + "weaponToggle", "print", Weapon002, Helmet002,
                Store + "skinToggle", "print"));

            string[] screens = output.Split("== scene");
            Assert.DoesNotContain("command failed", output);
            Assert.Contains("itemTitleText: Lemur", screens[1]);
            Assert.Contains("itemTitleText: Twin Fang", screens[2]);
            Assert.Contains("itemTitleText: Snow Red Panda", screens[3]);
        }

        /// <summary>
        /// With enough currency a locked weapon is bought and a powerup goes up a level; the
        /// balances drop by the prices (J07).
        /// </summary>
        [Fact]
        public void UnlockingAndUpgradingSpendTheBalance()
        {
            var run = new PlayerRun();
            string output = run.Run(Steps.SignUp("Hana", "tap MenuGUI.ToStoreWindow",
                Store + "weaponToggle", Tile + 2, Store + "unlockButton", "print", "wait 3", "print",
                Store + "powerupToggle", Store + "upgradeButton", "wait 3", "print"));

            string[] screens = output.Split("== scene");
            Assert.Contains("resultText: Successfully purchased", screens[1]);
            Assert.Equal(0, Count(screens[2], TilePrice));
            Assert.Contains("coinsViewer/costText: 100", screens[2]);
            Assert.Contains("itemRarityText: - Level 2 -", screens[3]);
            Assert.Contains("powerupUpgradesViewer/costText: 1", screens[3]);
            JObject account = Steps.Account(JObject.Parse(run.ServerState()), "Hana");
            Assert.Contains(account["Inventory"], i => (string)i["ItemId"] == "RedPanda-Weapon002");
            Assert.Contains(account["Inventory"], i => (string)i["ItemId"] == "FrostNova-Powerup-Level2");
        }

        /// <summary>
        /// Short of coins or upgrades, an unlock and an upgrade get the server's message and a
        /// chest cannot be bought; nothing is spent (J07, J10).
        /// </summary>
        [Fact]
        public void WithoutEnoughCurrencyNothingIsBought()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Ivan"));
            Steps.EditServer(run, state => Steps.Account(state, "Ivan")["Currencies"] = JObject.FromObject(new { CO = 150, DI = 100, PU = 0, CH = 1 }));

            string output = run.Run(Steps.Start("tap MenuGUI.ToStoreWindow",
                Store + "weaponToggle", Tile + 2, Store + "unlockButton", "print", "wait 3",
                Store + "powerupToggle", Store + "upgradeButton", "print",
                "tap MenuGUI.ToChestStoreWindow", "click Canvas/ChestStoreWindow/buyChestWithGoldButton", "wait 1", "print"));

            string[] screens = output.Split("== scene");
            Assert.Contains("resultText: Insufficient Funds", screens[1]);
            Assert.Contains("resultText: Insufficient Funds", screens[2]);
            Assert.Contains("itemRarityText: - Level 1 -", screens[2]);
            Assert.Contains("chestsAmountText: 1", screens[3]);
            JObject account = Steps.Account(JObject.Parse(run.ServerState()), "Ivan");
            Assert.True(JToken.DeepEquals(JObject.FromObject(new { CO = 150, DI = 100, PU = 0, CH = 1 }), account["Currencies"]));
            Assert.Equal(7, account["Inventory"].Count());
        }

        /// <summary>
        /// Tapping the second slot and then a powerup tile puts that powerup in the slot; the
        /// loadout is saved (J08).
        /// </summary>
        [Fact]
        public void APowerupSlotTakesTheChosenPowerup()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Joan", "tap MenuGUI.ToStoreWindow", Store + "powerupToggle",
                Store + "powerupsViewer/powerup2/viewerButton", Tile + 4));

            JObject saved = JObject.Parse((string)JObject.Parse(run.PlayerPrefs())["UserPowerups"]);
            JToken panda = saved["CharactersData"].First(c => (string)c["CharacterName"] == "RedPanda");
            Assert.Equal(new[] { "FrostNova", "Shield", "QuadDamage" }, panda["EquippedPowerups"].Select(p => (string)p["PowerupType"]));
        }

        /// <summary>
        /// Catalog items put in the account of that name on the server, as if bought earlier.
        /// </summary>
        internal static void Grant(PlayerRun run, string name, params string[] itemIds)
        {
            JArray catalog = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayFab", "Seed.json")))["Catalog"];
            Steps.EditServer(run, state =>
            {
                var inventory = (JArray)Steps.Account(state, name)["Inventory"];
                foreach (JToken item in catalog.Where(i => itemIds.Contains((string)i["ItemId"])))
                {
                    inventory.Add(new JObject { ["ItemId"] = item["ItemId"], ["ItemClass"] = item["ItemClass"], ["DisplayName"] = item["DisplayName"] });
                }
            });
        }

        private static int Count(string screen, string text)
        {
            return screen.Split('\n').Count(line => line.Contains(text));
        }
    }

    /// <summary>
    /// Equipment placed on a character's bones in the test process (J06).
    /// </summary>
    [Collection(InProcess.Name)]
    public sealed class EquipmentTests
    {
        /// <summary>
        /// A hat is put on the head at its Asset's default scale.
        /// </summary>
        [Fact]
        public void AHatTakesItsAssetsScale()
        {
            using (new InProcess())
            {
                var character = new UnityEngine.GameObject("character", typeof(AssetsOnCharacter)).GetComponent<AssetsOnCharacter>();
                character.head = new UnityEngine.GameObject("head").transform;
                var hat = new UnityEngine.GameObject("hat", typeof(Asset));
                hat.GetComponent<Asset>().defaultScale = 2f;
                character.addHat(hat.transform);
                Assert.Same(character.head, hat.transform.parent);
                Assert.Equal(new UnityEngine.Vector3(2f, 2f, 2f), hat.transform.localScale);
            }
        }
    }

    /// <summary>
    /// A powerup swap for a character goes by that character's locks, not by another's (J08).
    /// </summary>
    [Collection(InProcess.Name)]
    public sealed class PowerupSwapTests
    {
        [Fact]
        public void ASwapGoesByTheNamedCharactersLocks()
        {
            using (new InProcess())
            {
                JObject panda = Character("RedPanda");
                panda["Powerups"][3]["Unlocked"] = false;
                PlayerPrefs.SetString("UserPowerups", new JObject { ["CharactersData"] = new JArray(panda, Character("Lemur")) }.ToString(Formatting.None));
                var powerups = new PowerupsHelper();
                powerups.ReplaceEquippedPowerup("Lemur", "HealthPack", "Shield");
                powerups.Replace("Lemur", "FrostNova", "QuadDamage");

                Assert.Equal(new[] { "FrostNova", "Shield", "QuadDamage" }, powerups.GetCharacterEquippedPowerups("Lemur").Select(p => p.PowerupType));
                Assert.DoesNotContain(powerups.GetCharacterPowerups("Lemur"), p => p.PowerupType == "FrostNova");
            }
        }

        private static JObject Character(string name)
        {
            string[] types = { "FrostNova", "HealthPack", "QuadDamage", "Shield" };
            return new JObject { ["CharacterName"] = name, ["Powerups"] = Powerups(types), ["EquippedPowerups"] = Powerups(types.Take(3)) };
        }

        private static JArray Powerups(System.Collections.Generic.IEnumerable<string> types)
        {
            return new JArray(types.Select(t => new JObject { ["PowerupType"] = t, ["Activity"] = true, ["Unlocked"] = true, ["PowerupLevel"] = 1 }));
        }
    }
}
