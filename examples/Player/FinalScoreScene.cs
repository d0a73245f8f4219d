using System.Collections.Generic;
using FurFight.Framework.CharactersFactory;
using FurFight.GUI;
using FurFight.GUI.Viewers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FurFight.Player
{
    /// <summary>
    /// The FinalScore scene: the podium with its four places, PodiumGUI's ranking rows and exits,
    /// the coin fly-in, the cheater report panel, and the CharacterFactory that builds the podium
    /// models. Also the prefabs the scene holds instances or references of.
    /// </summary>
    internal static class FinalScoreScene
    {
        internal const string Coin = "FinalScore/Coin";
        internal const string PlayerRow = "FinalScore/PhotonPlayerViewer";
        private static readonly string[] Places = { "1st", "2nd", "3rd", "4th" };
        /// <summary>
        /// 1st is in the middle, 2nd to its left at -3, 3rd to the right at 3, and 4th further
        /// right at 6.
        /// </summary>
        private static readonly float[] PodiumX = { 0f, -3f, 3f, 6f };

        internal static void Register()
        {
            Engine.RegisterPrefab(Coin, root => root.AddComponent<CoinGUI>());
            Engine.RegisterPrefab(PlayerRow, Row);
            Engine.RegisterScene("FinalScore", Build);
        }

        private static void Build()
        {
            Tables.Object("Main Camera", typeof(Camera)).tag = "MainCamera";
            Tables.Object("EventSystem", typeof(EventSystem));
            var factory = Tables.Add<CharacterFactory>("CharacterFactory");
            MenuPrefabs.FillFactory(factory);
            // Bot weapons and helmets get their entries here as in the arenas.
            BotPrefabs.AddBotItems(factory);
            var podium = Tables.Add<Podium>("Podium");
            podium.positions = new GameObject[Places.Length];
            for (int i = 0; i < Places.Length; i++)
            {
                podium.positions[i] = Tables.Object("Podium/position" + (i + 1));
                // Heights step down 0.25 per place: 1, 0.75, 0.5, 0.25.
                podium.positions[i].transform.localPosition = new Vector3(PodiumX[i], 1f - 0.25f * i, 0f);
            }

            Tables.Object("Canvas", typeof(Canvas));
            var gui = Tables.Add<PodiumGUI>("Canvas/PodiumGUI");
            Ranking(gui);
            Button("Canvas/PodiumGUI/okButton", gui, "Close");
            Button("Canvas/PodiumGUI/chestsButton", gui, "CloseAndGoToChests");
            Button("Canvas/PodiumGUI/collectionButton", gui, "CloseAndGoToCollection");
            Button("Canvas/PodiumGUI/playButton", gui, "CloseAndGoToPlayMenu");
            Button("Canvas/PodiumGUI/reportCheatersButton", gui, "OnReportCheatersButtonClicked");
            gui._coinsCurrency = (RectTransform)Tables.Object("Canvas/PodiumGUI/coinsCurrency", typeof(RectTransform)).transform;
            Coins(Tables.Add<CoinsEmitter>("Canvas/coinsEmitter"));
            CheaterReport(Tables.Add<CheaterReportViewer>("Canvas/cheaterReportViewer"));
            // Runs last, once every object of the scene exists.
            Tables.WireByName();
        }

        private static void Ranking(PodiumGUI gui)
        {
            var places = new Text[Places.Length];
            // The arrays follow Places' length, but _1st to _4th below read indices 0 to 3, so
            // Places needs at least four entries.
            gui.PlayerNames = new Text[Places.Length];
            gui.playerScores = new Text[Places.Length];
            for (int i = 0; i < Places.Length; i++)
            {
                string row = "Canvas/PodiumGUI/row" + (i + 1) + "/";
                places[i] = Tables.Add<Text>(row + "place");
                places[i].text = Places[i];
                gui.PlayerNames[i] = Tables.Add<Text>(row + "name");
                gui.playerScores[i] = Tables.Add<Text>(row + "score");
            }

            gui._1st = places[0];
            gui._2nd = places[1];
            gui._3rd = places[2];
            gui._4th = places[3];
            gui._1st_name = gui.PlayerNames[0];
            gui._2nd_name = gui.PlayerNames[1];
            gui._3rd_name = gui.PlayerNames[2];
            gui._4th_name = gui.PlayerNames[3];
        }

        private static void Coins(CoinsEmitter emitter)
        {
            emitter.Coin = Resources.Load<GameObject>(Coin);
            // (1, 0.84, 0) is RGB 255, 214, 0.
            emitter.CurrencyTextColor = new Color(1f, 0.84f, 0f, 1f);
            GameObject reward = Tables.Object("Canvas/coinsEmitter/currencyReward", typeof(RectTransform));
            Tables.Object("Canvas/coinsEmitter/currencyReward/Icon", typeof(Image));
            Tables.Object("Canvas/coinsEmitter/currencyReward/Text", typeof(Text));
            // Switched off after its Icon and Text children are made.
            reward.SetActive(false);
            emitter.CurrencyReward = reward;
        }

        private static void CheaterReport(CheaterReportViewer viewer)
        {
            const string p = "Canvas/cheaterReportViewer/panel";
            viewer.objectsToHide = Tables.Object(p);
            var rows = new List<PhotonPlayerViewer>();
            GameObject list = Tables.Object(p + "/players");
            // Three report rows, named player1 to player3.
            for (int i = 0; i < 3; i++)
            {
                // Rows are instances of the registered row prefab; SetParent with false keeps
                // their local layout under "players".
                var row = Object.Instantiate(Resources.Load<GameObject>(PlayerRow)).GetComponent<PhotonPlayerViewer>();
                row.name = "player" + (i + 1);
                row.transform.SetParent(list.transform, false);
                rows.Add(row);
            }

            Tables.Set(viewer, "viewers", rows);
            // The loading viewer is built inside the panel.
            Tables.Set(viewer, "loadingViewer", MenuPrefabs.Loading(viewer.objectsToHide, "loadingViewer"));
            Button(p + "/closeButton", viewer, "Hide");
        }

        private static void Row(GameObject root)
        {
            var viewer = root.AddComponent<PhotonPlayerViewer>();
            // A row hides itself as a whole.
            viewer.objectsToHide = root;
            Tables.Set(viewer, "userName", MenuPrefabs.Part<Text>(root, "userName"));
            var button = MenuPrefabs.Part(root, "reportButton", typeof(Image), typeof(Button)).GetComponent<Button>();
            button.onClick.AddPersistentListener(viewer, "OnCheaterReportButtonClicked");
        }

        private static Button Button(string path, Component target, string method)
        {
            var button = Tables.Add<Button>(path);
            button.onClick.AddPersistentListener(target, method);
            return button;
        }
    }
}
