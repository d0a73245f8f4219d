using System.Linq;
using FurFight.Framework.Data;
using FurFight.GUI.Viewers;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J09-J10: opening a chest and buying one with gold.
    /// </summary>
    public sealed class ChestTests
    {
        private const string Open = "click Canvas/ChestStoreWindow/openChestButton";
        private const string Next = "click Canvas/ChestStoreWindow/chestsItemViewer/clickOnBlackBackgroundButton";

        /// <summary>
        /// The chest shows the gems, then (after a tap) the item the server granted with its rarity;
        /// after the last tap the chest count is down by one (J09).
        /// </summary>
        [Fact]
        public void OpeningAChestShowsTheRewardAndUsesTheChest()
        {
            var run = new PlayerRun();
            string output = run.Run(Steps.SignUp("Kira", "tap MenuGUI.ToChestStoreWindow", Open, "wait 4", "print", Next, "wait 3", "print", Next, "wait 4", "print"));

            string[] screens = output.Split("== scene");
            JObject account = Steps.Account(JObject.Parse(run.ServerState()), "Kira");
            JToken item = account["Inventory"].Last;
            Assert.Equal(8, account["Inventory"].Count());
            Assert.Contains("_gemsRewardText: + " + ((int)account["Currencies"]["DI"] - 100), screens[1]);
            Assert.DoesNotContain("itemName", screens[1]);
            Assert.Contains("itemInfo/itemName: " + item["DisplayName"], screens[2]);
            Assert.Contains("itemInfo/itemRarity: Common", screens[2]);
            Assert.DoesNotContain("ChestsItemViewer", screens[3]);
            Assert.Contains("chestsAmountText: 0", screens[3]);
            Assert.Equal(0, (int)account["Currencies"]["CH"]);
        }

        /// <summary>
        /// The server draws the same item again (its draw count set back): the item is not given
        /// twice, and the gems shown for the duplicate are added (J09).
        /// </summary>
        [Fact]
        public void ADuplicateIsPaidInGems()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Lars", "tap MenuGUI.ToChestStoreWindow", Open, "wait 4", Next, "wait 3", Next, "wait 4"));
            int diamonds = (int)Steps.Account(JObject.Parse(run.ServerState()), "Lars")["Currencies"]["DI"];
            Steps.EditServer(run, state =>
            {
                Steps.Account(state, "Lars")["ChestDraws"] = 0;
                Steps.Account(state, "Lars")["Currencies"]["CH"] = 1;
            });

            string output = run.Run(Steps.Start("tap MenuGUI.ToChestStoreWindow", Open, "wait 4", "print", Next, "wait 3", "print"));

            JObject after = Steps.Account(JObject.Parse(run.ServerState()), "Lars");
            string item = (string)after["Inventory"].Last["ItemId"];
            Assert.Single(after["Inventory"], i => (string)i["ItemId"] == item);
            int duplicate = Shown(output, "duplicateMessage/duplicateGemsText: + ");
            Assert.InRange(duplicate, 10, 100);
            Assert.Equal((int)after["Currencies"]["DI"] - diamonds, Shown(output, "_gemsRewardText: + ") + duplicate);
        }

        /// <summary>
        /// With 200 coins or more a chest is bought: one more chest, 200 coins fewer (J10).
        /// </summary>
        [Fact]
        public void BuyingAChestWithGoldAddsAChest()
        {
            var run = new PlayerRun();
            string output = run.Run(Steps.SignUp("Mona", "tap MenuGUI.ToChestStoreWindow", "click Canvas/ChestStoreWindow/buyChestWithGoldButton", "wait 1", "print"));

            Assert.Contains("chestsAmountText: 2", output);
            Assert.Contains("coinsViewer/costText: 300", output);
            JObject account = Steps.Account(JObject.Parse(run.ServerState()), "Mona");
            Assert.Equal(2, (int)account["Currencies"]["CH"]);
            Assert.Equal(300, (int)account["Currencies"]["CO"]);
        }

        /// <summary>
        /// An open that the server fails (the account missing for a moment) leaves the screen
        /// usable: a chest is then bought with gold (J09, J10).
        /// </summary>
        [Fact]
        public void AFailedOpenLeavesTheScreenUsable()
        {
            var run = new PlayerRun();
            run.Start();
            run.Step(Steps.SignUp("Nils", "tap MenuGUI.ToChestStoreWindow")[..^1]);
            string state = run.ServerState();
            Steps.EditServer(run, server => ((JObject)server["Accounts"]).RemoveAll());
            run.Step(Open, "wait 1");
            run.WriteServerState(state);
            string output = run.Step("click Canvas/ChestStoreWindow/buyChestWithGoldButton", "wait 1");
            run.Finish();

            Assert.Contains("chestsAmountText: 2", output);
            Assert.Equal(2, (int)Steps.Account(JObject.Parse(run.ServerState()), "Nils")["Currencies"]["CH"]);
        }

        private static int Shown(string output, string label)
        {
            return int.Parse(output.Split(label)[1].Split('\n')[0].Trim());
        }
    }

    [Collection(InProcess.Name)]
    public sealed class ChestRewardTests
    {
        /// <summary>
        /// The gems' white flash, 3.3 s in, is over 0.3 s later; a Common item (Helmet001) is shown
        /// with no rarity overlay over it. The viewer's parts are made as the scene's, its icon
        /// with an Image.
        /// </summary>
        [Fact]
        public void ACommonItemGetsNoOverlay()
        {
            using (new InProcess())
            {
                var root = new GameObject("chestsItemViewer");
                root.SetActive(false);
                var viewer = root.AddComponent<ChestsItemViewer>();
                Engine.FillLeaves(root);
                root.transform.Find("_icon").gameObject.AddComponent<Image>();
                root.SetActive(true);

                viewer.SetRewardInfo(new DropTableData { GrantedItem = "Helmet001", GrantedDiamonds = 20 });
                viewer.Show();
                Engine.Run(4f);
                Assert.Equal(0f, root.transform.Find("_gemsRewardIcon").GetComponent<Image>().material.GetFloat("_FlashAmount"));
                viewer.OnBlackBackgroundClick();
                Engine.Run(2f);

                Image overlay = root.transform.Find("_rarityOverlayImage").GetComponent<Image>();
                Assert.True(overlay.gameObject.activeInHierarchy);
                Assert.Equal(0f, overlay.color.a);
            }
        }
    }
}
