/*
 * Drives the pre-game lobby screen. On showing, it subscribes to Photon and round events,
 * publishes the local player's equipment in their custom properties and fills the first character
 * slot. It then joins an invited room, joins matchmaking with a countdown, or creates a friends
 * room. Each connecting player gets the next free viewer and name text, built from the equipment
 * they published, and a disconnect frees that player's slots. The master client loads a random
 * arena, and Hide undoes Show's subscriptions.
 */
using FurFight.Data;
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.Data.CharactersData.EquipmentData;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Helpers;
using FurFight.Framework.Managers;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Services;
using FurFight.GUI.Viewers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Windows
{
    public class PregameLobbyWindow : MainMenuWindow
    {
        #region Variables
        [SerializeField]
        private MultipleImageButton playButton;
        [SerializeField]
        private Text statusText;
        //It's a list because we eventually want to add support for more players
        [SerializeField]
        private List<MenuCharacterViewer> playerViewer;
        [SerializeField]
        private List<Button> inviteFriendButtons;
        [SerializeField]
        private List<Text> playersNameText;

        /// <summary>
        /// isFriendsGame chooses between creating a friends room and matchmaking.
        /// isJoiningAFriendsGame is checked first and cleared once used, so it applies to a single
        /// Show.
        /// </summary>
        public bool isFriendsGame;
        public bool isJoiningAFriendsGame;

        /// <summary>
        /// Maps each room member to the viewer showing them. Show gives the local player the first
        /// viewer, and every other player takes the first viewer not already a value here.
        /// </summary>
        private Dictionary<PhotonPlayer, MenuCharacterViewer> playerViewersDictionary = new Dictionary<PhotonPlayer, MenuCharacterViewer>();
        private Dictionary<PhotonPlayer, Text> playersNameTextDictionary = new Dictionary<PhotonPlayer, Text>();

        /// <summary>
        /// Bot slots are keyed "bot" plus the counter, such as bot0 and bot1, so repeated adds
        /// never share a key. Show does not reset these maps.
        /// </summary>
        private Dictionary<string, MenuCharacterViewer> aiViewersDictionary = new Dictionary<string, MenuCharacterViewer>();
        private Dictionary<string, Text> aiNameTextDictionary = new Dictionary<string, Text>();

        /// <summary>
        /// Only increases, so each bot key gets a new suffix.
        /// </summary>
        private int counter;
        #endregion

        #region View Methods
        public override void Show()
        {
            base.Show();

            // The status line starts by matching the game mode; the matchmaking countdown later
            // overwrites it.
            if (isFriendsGame)
            {
                statusText.text = "Invite your friends";
            }
            else
            {
                statusText.text = "Searching for game";
            }

            // Play stays disabled until OnRoomCreated enables it.
            playButton.interactable = false;

            // Each subscription here has a matching removal in Hide, and the two lists must stay
            // in step.
            PhotonEventHolder.Dispatcher.AddListener(PhotonEvents.OnCreatedRoom, OnRoomCreated);
            PhotonEventHolder.Dispatcher.AddListener(PhotonEvents.OnJoinedRoom, OnRoomJoined);
            PhotonEventHolder.Dispatcher.AddListener<PhotonPlayer>(PhotonEvents.OnPhotonPlayerConnected, PhotonPlayerConnected);
            PhotonEventHolder.Dispatcher.AddListener<PhotonPlayer>(PhotonEvents.OnPhotonPlayerDisconnected, PlayerDisconnect);
            PhotonEventHolder.Dispatcher.AddListener(PhotonEvents.OnDisconnectedFromPhoton, OnDisconnectedFromPhoton);
            RoundEventHolder.Dispatcher.AddListener(RoundEvents.RoundStarted, OnRoundStarted);

            //Store battle helemt skin and weapon in custom properties
            PhotonNetwork.player.customProperties[GameConstants.CHARACTER_KEYWORD] = JsonSerializer.Serialize(typeof(CharacterEquipmentData), Container.Get<EquipmentHelper>().Current());

            // New maps drop players from an earlier session. The local player is added first, so
            // later lookups for free viewers and texts skip the first ones.
            playerViewersDictionary = new Dictionary<PhotonPlayer, MenuCharacterViewer>();
            playersNameTextDictionary = new Dictionary<PhotonPlayer, Text>();

            playerViewer.First().Show(Container.Get<EquipmentHelper>().Current());
            playerViewersDictionary.Add(PhotonNetwork.player, playerViewer.First());
            playersNameText.First().text = PhotonNetwork.player.name;
            playersNameTextDictionary.Add(PhotonNetwork.player, playersNameText.First());

            // There are three ways in: an accepted invite joins the named room, matchmaking joins
            // any room and starts the countdown, and a friends game creates its own room. Only the
            // friends room shows the play button.
            if (isJoiningAFriendsGame)
            {
                isJoiningAFriendsGame = false;

                Container.Get<LobbyManager>().JoinRoom(DataHelper.GlobalData.PlayInvitationData.RoomName);

                playButton.gameObject.SetActive(false);
            }
            else if (!isFriendsGame)
            {
                Container.Get<LobbyManager>().JoinRoom();

                // The coroutine is started by name so that OnHomeButtonClicked can stop it with
                // the same string.
                StartCoroutine("StartMatchmakingRoutine");

                playButton.gameObject.SetActive(false);
            }
            else
            {
                Container.Get<LobbyManager>().CreateFriendsRoom();

                playButton.gameObject.SetActive(true);
            }

            // Invite buttons appear only in friends games.
            inviteFriendButtons.ForEach(b => b.gameObject.SetActive(isFriendsGame));

            //Clear AI Data
            AiHelper.AiDataExists = false;
            // Bot data from before is dropped; AddBotToLobby sets the flag again.
            AiHelper.ClearAiData();
        }

        public override void Hide()
        {
            // Removes exactly the handlers Show added, then hides the window through the base
            // class.
            PhotonEventHolder.Dispatcher.RemoveListener(PhotonEvents.OnCreatedRoom, OnRoomCreated);
            PhotonEventHolder.Dispatcher.RemoveListener(PhotonEvents.OnJoinedRoom, OnRoomJoined);
            PhotonEventHolder.Dispatcher.RemoveListener<PhotonPlayer>(PhotonEvents.OnPhotonPlayerConnected, PhotonPlayerConnected);
            PhotonEventHolder.Dispatcher.RemoveListener<PhotonPlayer>(PhotonEvents.OnPhotonPlayerDisconnected, PlayerDisconnect);
            PhotonEventHolder.Dispatcher.RemoveListener(PhotonEvents.OnDisconnectedFromPhoton, OnDisconnectedFromPhoton);
            RoundEventHolder.Dispatcher.RemoveListener(RoundEvents.RoundStarted, OnRoundStarted);

            base.Hide();
        }

        /// <summary>
        /// Counts down one step per second. With a duration of 10, the text shows 10 down to 1, and
        /// at i = 8, with two seconds left, the room is hidden and closed to newcomers. With a
        /// duration below 2 that step never runs. Afterwards only the master client calls
        /// OnPlayButtonClicked.
        /// </summary>
        private IEnumerator StartMatchmakingRoutine()
        {
            for (int i = 0; i < GameData.matchmakingDuration; ++i)
            {
                statusText.text = "Game starting in " + (GameData.matchmakingDuration - i);
                if (i == GameData.matchmakingDuration - 2)
                {
                    PhotonNetwork.room.visible = false;
                    PhotonNetwork.room.open = false;
                }
                yield return new WaitForSeconds(1);
            }

            statusText.text = "Game starting";

            if (PhotonNetwork.isMasterClient)
            {
                OnPlayButtonClicked();
            }
        }

        /// <summary>
        /// Picks a random class, then a weapon and skin for that class, and a helmet. It stores
        /// them in AiHelper as an array that starts with the name. The bot is shown on the first
        /// viewer used by neither a player nor another bot. If all viewers are taken, the bot is
        /// still recorded but not shown.
        /// </summary>
        private void AddBotToLobby()
        {
            AiHelper.AiDataExists = true;

            string ai_character_name = AiHelper.GetRandomClass();
            string ai_weapon_name = AiHelper.GetRandomWeapon(ai_character_name);
            string ai_skin_name = AiHelper.GetRandomSkin(ai_character_name);
            string ai_helmet_name = AiHelper.GetRandomHelmet();

            object[] add_ai_object_data = new object[]
            {
                AiHelper.GetAIName(),
                ai_character_name,
                ai_weapon_name,
                ai_skin_name,
                ai_helmet_name
            };

            AiHelper.AddAiData(add_ai_object_data);

            MenuCharacterViewer aiViewer = playerViewer.FirstOrDefault(v => !playerViewersDictionary.Values.Contains(v) && !aiViewersDictionary.Values.Contains(v));
            aiViewersDictionary.Add("bot" + counter, aiViewer);
            counter++;

            // The array is read back by position: 1 is the class, 2 the weapon, 3 the skin and 4
            // the helmet, so its order must not change.
            CharacterEquipmentData botEquipment = new CharacterEquipmentData();
            botEquipment.CharacterName = add_ai_object_data[1].ToString();
            botEquipment.SelectedWeaponId = add_ai_object_data[2].ToString();
            botEquipment.SelectedHelmetId = add_ai_object_data[4].ToString();
            botEquipment.SelectedSkinId = add_ai_object_data[3].ToString();

            if (aiViewer != null)
            {
                aiViewer.Show(botEquipment);
            }
        }

        public void OnHomeButtonClicked()
        {

            // Stopped by name, as it was started, so the running countdown ends here.
            StopCoroutine("StartMatchmakingRoutine");
            // Hide removes the Photon listeners before the disconnect and the scene load.
            Hide();

            Container.Get<LobbyManager>().ResetJoinRoom();

            PhotonNetwork.Disconnect();

            ScenesLoader.LoadScene(GameScenes.MainMenu, false);
        }

        public void OnPlayButtonClicked()
        {
            // Does nothing on non-master clients, so both the button and the end of the countdown
            // depend on master status.
            if (PhotonNetwork.isMasterClient)
            {
                // One of the two arenas, at random.
                GameScenes arena = Random.Range(0, 2) == 0 ? GameScenes.Canyon : GameScenes.JungleRiver;
                ScenesLoader.LoadScene(arena, true);
            }
        }
        #endregion

        #region Callbacks
        /// <summary>
        /// Play is enabled once the room exists; a client that is not the master has its button
        /// hidden instead.
        /// </summary>
        private void OnRoomCreated()
        {
            playButton.interactable = true;

            if (!PhotonNetwork.isMasterClient)
            {
                playButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs the connect handler for every player already in the room, so each gets a viewer and
        /// a name as if they had just joined.
        /// </summary>
        private void OnRoomJoined()
        {
            if (PhotonNetwork.otherPlayers.Any())
            {
                PhotonNetwork.otherPlayers.ToList().ForEach(p =>
                {
                    PhotonPlayerConnected(p);
                });
            }

            if (!PhotonNetwork.isMasterClient)
            {
                playButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// On the master client, the room is hidden and closed once its player count reaches
        /// MAX_PLAYER_IN_ROOM. The player then takes the first unmapped viewer and name text. Their
        /// equipment is read back from the JSON that each client stores under CHARACTER_KEYWORD in
        /// Show. Dictionary.Add throws if the same player is added twice.
        /// </summary>
        private void PhotonPlayerConnected(PhotonPlayer player)
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (PhotonNetwork.room != null && PhotonNetwork.room.playerCount == GameConstants.MAX_PLAYER_IN_ROOM)
                {
                    PhotonNetwork.room.visible = false;
                    PhotonNetwork.room.open = false;
                }
            }

            playerViewersDictionary.Add(player, playerViewer.FirstOrDefault(v => !playerViewersDictionary.Values.Contains(v)));

            CharacterEquipmentData playerEquipment = JsonSerializer.Deserialize(typeof(CharacterEquipmentData), player.customProperties[GameConstants.CHARACTER_KEYWORD] as string) as CharacterEquipmentData;
            playerViewersDictionary[player].Show(playerEquipment);

            playersNameTextDictionary.Add(player, playersNameText.FirstOrDefault(v => !playersNameTextDictionary.Values.Contains(v)));
            playersNameTextDictionary[player].text = player.name;
        }

        /// <summary>
        /// Hides the player's viewer and blanks their name, then frees both slots for the next
        /// player who connects.
        /// </summary>
        private void PlayerDisconnect(PhotonPlayer player)
        {
            playerViewersDictionary[player].Hide();
            playerViewersDictionary.Remove(player);

            playersNameTextDictionary[player].text = string.Empty;
            playersNameTextDictionary.Remove(player);
        }

        /// <summary>
        /// Drops all slot mappings; the viewers and texts themselves are left as they are.
        /// </summary>
        private void OnDisconnectedFromPhoton()
        {
            playerViewersDictionary = new Dictionary<PhotonPlayer, MenuCharacterViewer>();
            playersNameTextDictionary = new Dictionary<PhotonPlayer, Text>();
        }

        /// <summary>
        /// Leaving the lobby when the round begins also removes all of its listeners.
        /// </summary>
        private void OnRoundStarted()
        {
            Hide();
        }
        #endregion

        /// <summary>
        /// Lets other code replace the status line; a running countdown overwrites it again on its
        /// next second.
        /// </summary>
        public void UpdateStatusText(string text)
        {
            statusText.text = text;
        }
    }
}
