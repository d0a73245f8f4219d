/*
 * Runs one networked round on each client, from the countdown to the final score scene. Awake
 * registers the manager and a SpawnHelper in Container, publishes the player's name and id as
 * Photon properties, and subscribes to disconnect events; Start then builds the PlayerObjectStore
 * entries and starts the countdown. The master client drives the timing with RPCs: countdown
 * ticks, then a buffered RpcStartGame that makes every client run GameCoroutine, then a buffered
 * RpcEndRound that starts EndGameRoutine for slow-down, score reporting, analytics and teardown.
 * During play localFrame counts fixed-update steps and is served through GetLocalFrame to
 * PlayerInput and Ability.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using FurFight.Data;
using FurFight.Framework.Analytic;
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Helpers;
using FurFight.Framework.Rating;
using FurFight.Framework.Services;
using FurFight.Framework.Data.CharactersData.EquipmentData;
using FurFight.Framework.Data.CharactersData.PowerupsData;
using FurFight.Framework.Server.Helpers;
using FurFight.OtherScripts.GUIExtensions;
using PlayFab; 
using PlayFab.ClientModels;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Random = UnityEngine.Random;

namespace FurFight.Framework.Managers
{
	public class GameManager : MonoBehaviour, IService
	{
		#region Privates
		/// <summary>
		/// Indexed by team number when spawning players, so it needs an entry for every team in
		/// use.
		/// </summary>
		[SerializeField] private GameObject[] spawnPositions;

		/// <summary>
		/// Counts fixed-update steps from zero during GameCoroutine and is shared with input and
		/// abilities through GetLocalFrame.
		/// </summary>
		private int localFrame;
		private int gameStartedFrame;
		private bool spawnedLocalPlayer;
		/// <summary>
		/// gameStarted and gameEnded together mark a round in progress, which
		/// DisconnectedFromPhoton uses to log only mid-round disconnects.
		/// </summary>
		private bool gameStarted;
		private bool gameEnded;
		private IDisposable analyticsEventsMediator;
		private float lastLobbyUpdate;
		private PhotonView photonView;
		private int userDeathsCounter;

		//Analitics
		private int maxLatency;
		/// <summary>
		/// Running sum and sample count of ping, with one sample per fixed step in GameCoroutine;
		/// EndGameAnalytics divides them to get the average.
		/// </summary>
		private int averageLatencyTotal;

		private int averageLatencyCount;
		#endregion

		Type IService.ServiceType
		{
			get
			{
				return typeof (GameManager);
			}
		}

		/// <summary>
		/// Subscribing here and unsubscribing in OnDisable keeps the static frame hooks from
		/// calling a disabled or destroyed manager.
		/// </summary>
		private void OnEnable()
		{
			PlayerInput.GetLocalFrameAction += GetLocalFrame;
			Ability.GetLocalFrameAction += GetLocalFrame;
		}

		private void OnDisable()
		{
			PlayerInput.GetLocalFrameAction -= GetLocalFrame;
			Ability.GetLocalFrameAction -= GetLocalFrame;
		}

		/// <summary>
		/// Undoes what Awake set up: the analytics mediator and the two Photon dispatcher
		/// listeners.
		/// </summary>
		private void OnDestroy()
		{
			if (analyticsEventsMediator != null)
				analyticsEventsMediator.Dispose();

			PhotonEventHolder.Dispatcher.RemoveListener<PhotonPlayer>(PhotonEvents.OnPhotonPlayerDisconnected,
			                                                          PhotonPlayerDisconnected);
			PhotonEventHolder.Dispatcher.RemoveListener(PhotonEvents.OnDisconnectedFromPhoton, DisconnectedFromPhoton);
		}

		private void Awake()
		{
			analyticsEventsMediator = new AnalyticsEventsMediator();

			//Setup player properties
			if (PhotonNetwork.player.customProperties == null)
				PhotonNetwork.player.customProperties = new Hashtable();

			PhotonNetwork.player.customProperties[GameConstants.PLAYER_NAME_KEY] = DataHelper.GlobalData.UserName;
			PhotonNetwork.player.customProperties[GameConstants.PLAYER_ID_KEY] = DataHelper.GlobalData.PlayFabId;
			PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties);
			photonView = GetComponent<PhotonView>();
			Container.AddOrReplace(this);
			Container.AddOrReplace(new SpawnHelper());

			PhotonEventHolder.Dispatcher.AddListener<PhotonPlayer>(PhotonEvents.OnPhotonPlayerDisconnected,
			                                                       PhotonPlayerDisconnected);
			PhotonEventHolder.Dispatcher.AddListener(PhotonEvents.OnDisconnectedFromPhoton, DisconnectedFromPhoton);
		}

		private void Start()
		{
			PlayerObjectStore.ClearPlayers();
			if (PhotonNetwork.player.customProperties == null)
				PhotonNetwork.player.customProperties = new Hashtable();


			// Key "c" holds the chosen character name; the loop below reads it from every player
			// for their lobby picture.
			PhotonNetwork.player.customProperties["c"] = GameData.characterName;
			PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties);

			// Players are created in SortPlayerList order, and the local player's assigned team is
			// written to its "t" property.
			foreach (var photonPlayer in PhotonNetwork.playerList.ToList().SortPlayerList())
			{
				PlayerObject playerObject = PlayerObjectStore.CreatePlayer(photonPlayer);
				RoundEventHolder.Dispatcher.Broadcast(RoundEvents.UpdatePlayerLobbyPicture, playerObject.team, photonPlayer.customProperties["c"] as string);
				if (photonPlayer == PhotonNetwork.player)
				{
					PhotonNetwork.player.customProperties["t"] = playerObject.team;
					PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties);
				}
			}
			gameStarted = false;
			gameEnded = false;
			localFrame = 0;

			// The countdown runs on every client, but only the master client sends its RPCs; the
			// other clients just wait out the same seconds.
			StartCoroutine(StartCountdown());
			Container.Get<RoundProgressionManager>().OnPlayerConnected(PhotonNetwork.playerList);
		}

		private IEnumerator StartCountdown()
		{
			RoundEventHolder.Dispatcher.Broadcast(RoundEvents.RoundStarted);
			for (int i = 0; i < GameData.roundCountdownDuration; i++)
			{
				// Only the last three seconds are announced: with a duration of 10, i runs 7, 8
				// and 9 and sends 3, 2 and 1.
				if (PhotonNetwork.isMasterClient && i > (GameData.roundCountdownDuration - 4))
				{
					photonView.RPC("RpcUpdateCountdownTimer", PhotonTargets.All, GameData.roundCountdownDuration - i);
				}
				yield return new WaitForSeconds(1f);
			}
			if (PhotonNetwork.isMasterClient)
				photonView.RPC("RpcUpdateCountdownTimer", PhotonTargets.All, -1);

			if (PhotonNetwork.isMasterClient)
			{
				// AllBuffered also delivers the start to clients that join later, so they too run
				// GameCoroutine.
				photonView.RPC(RPCMethods.RpcStartGame.ToString(), PhotonTargets.AllBuffered);
			}

			yield break;
		}

		private IEnumerator GameCoroutine()
		{
			StartGameSetup();

			// One pass per fixed-update step, so the round lasts roundDurationFrames physics steps
			// rather than a wall-clock time.
			for (int i = 0; i < GameData.roundDurationFrames; i++)
			{
				localFrame++;

				if (PhotonNetwork.isMasterClient)
				{
					UpdateTimer(localFrame);
				}

				int currentPing = PhotonNetwork.GetPing();
				if (currentPing > maxLatency)
				{
					maxLatency = currentPing;
				}
				averageLatencyCount += 1;
				averageLatencyTotal += currentPing;

				yield return new WaitForFixedUpdate();
			}

			if (PhotonNetwork.isMasterClient)
			{
				// Only the master client ends the round; the other clients finish their loop and
				// wait for this buffered RPC.
				photonView.RPC(RPCMethods.RpcEndRound.ToString(), PhotonTargets.AllBuffered);
			}

			yield break;
		}

		private void StartGameSetup()
		{
			userDeathsCounter = 0;
			gameStarted = true;
			// localFrame is still 0 here, since Start reset it and the loop has not yet counted.
			gameStartedFrame = localFrame;
			SpawnLocalPlayer();
			if (PhotonNetwork.isMasterClient)
			{
				// Only the master client creates bots; the other clients learn of them through the
				// buffered RpcAddBot that AddBot sends.
				SpawnMissingAIPlayers();
			}
			Container.Get<PowerupManager>().StartSpawn();

			if (PhotonNetwork.isMasterClient)
				AnalyticsSender.LogEvent("RoundStart", "Quick", PhotonNetwork.playerList.Count());
			Container.Get<RoundProgressionManager>().OnStartGame();
		}

		private IEnumerator EndGameRoutine()
		{
			// Set first so that a disconnect during the closing steps is no longer logged as
			// mid-round.
			gameEnded = true;

			StopPlayerControls();
			yield return new WaitForSeconds(1f);
			ReportScore();
			EndGameAnalytics();

			if (PhotonNetwork.isMasterClient)
				AnalyticsSender.LogEvent("RoundEnd", "Quick", PhotonNetwork.playerList.Count());

			yield return new WaitForSeconds(1f);
			// Runs last because it disconnects from Photon, clears the player store and loads the
			// final score scene.
			EndGameSetup();
		}

		private void StopPlayerControls()
		{
			StartCoroutine(SlowDownPlayers());
		}

		private IEnumerator SlowDownPlayers()
		{
			// Steps timeScale down from 1 in tenths, waiting a shorter time at each slower step,
			// before freezing the game.
			for (float i = 1f; i >= 0f; i -= .1f)
			{
				Time.timeScale = i;

				yield return new WaitForSeconds(i * .1f);
			}

			Time.timeScale = 0f;

			// Once the game is frozen, the local character is marked dead and idled; the master
			// client does the same for every bot it spawned.
			GameObject playerCharacter = PlayerObjectStore.GetPlayer(PhotonNetwork.player).character;

			playerCharacter.GetComponent<PlayerStatus>().isDead = true;
			playerCharacter.GetComponent<PlayerAnimations>().DoIdleAnimation();

			if (PhotonNetwork.isMasterClient)
			{
				foreach (PlayerObject aiCharacter in PlayerObjectStore.GetAIPlayers())
				{
					if (aiCharacter.character != null)
					{
						aiCharacter.character.GetComponent<PlayerStatus>().isDead = true;
						aiCharacter.character.GetComponent<PlayerAnimations>().DoIdleAnimation();
					}
				}
			}

			for (float i = 0f; i >= 1f; i += .1f)
			{
				Time.timeScale = i;

				yield return new WaitForSeconds(i * .1f);
			}
			Time.timeScale = 1f;
			yield break;
		}

		private void ReportScore()
		{
			// Copies the store's players and the local rank into global data, so they outlive the
			// ClearPlayers call in EndGameSetup.
			DataHelper.GlobalData.PlayersScore = PlayerObjectStore.GetAllPlayers().ToList();
			DataHelper.GlobalData.PlayerRank = PlayerObjectStore.GetPlayerRank(PhotonNetwork.player);
			RewardUser();
		}

		private void EndGameAnalytics()
		{
			PlayerObject playerObject = PlayerObjectStore.GetPlayer(PhotonNetwork.player);
			// Ranks are 0-based, as ScorePlace adds one. With 4 real players and rank 1, Win is
			// 4-1-1 = 2 players beaten, Loose is 1, and WinLooseDiff is 2-1 = 1.
			int realPlayerRank = PlayerObjectStore.GetRealPlayerRank(PhotonNetwork.player);
			int realPlayerCount = PlayerObjectStore.realPlayerCount;

			int playerRank = PlayerObjectStore.GetPlayerRank(PhotonNetwork.player);
			int aiPlayerRank = PlayerObjectStore.GetAIPlayerRank(PhotonNetwork.player);

			int aiPlayerCount = PlayerObjectStore.AIPlayerCount;

			AnalyticsSender.LogEvent("Win", playerObject.characterName, realPlayerCount - realPlayerRank - 1);
			AnalyticsSender.LogEvent("Loose", playerObject.characterName, realPlayerRank);
			AnalyticsSender.LogEvent("WinLooseDiff", playerObject.characterName,
			                         realPlayerCount - realPlayerRank - 1 - realPlayerRank);
			AnalyticsSender.LogEvent("ScoreClass", playerObject.characterName, playerObject.score);
			AnalyticsSender.LogEvent("ScorePlace", playerObject.characterName, realPlayerRank + 1);
			AnalyticsSender.LogEvent("BotWin", playerObject.characterName, aiPlayerCount - aiPlayerRank);
			AnalyticsSender.LogEvent("BotLoose", playerObject.characterName, aiPlayerRank);
			AnalyticsSender.LogEvent("BotDifficulty",
			                         SaverAndLoader.Load(GameConstants.AI_SETTINS_KEY, 0));
			AnalyticsSender.LogEvent("Latency", "Max", maxLatency);
			AnalyticsSender.LogEvent("Latency", "Avg", averageLatencyTotal / averageLatencyCount);
		}

		private void EndGameSetup()
		{
			// RoundProgressionManager is notified before this manager and the PowerupManager leave
			// the Container.
			Container.Get<RoundProgressionManager>().OnEndGame();
			Container.Remove<GameManager>();
			Container.Remove<PowerupManager>();
			MatchesCounter.Increase();
			PhotonNetwork.Disconnect();
			PlayerObjectStore.ClearPlayers();
			ScenesLoader.LoadScene(GameScenes.FinalScore, false);
		}

		void RewardUser()
		{
			int rank = PlayerObjectStore.GetPlayerRank(PhotonNetwork.player);

			var request = new ExecuteCloudScriptRequest
			{
				FunctionName = "gameEndHandler", // Arbitrary function name (must exist in your uploaded cloud.js file)
				FunctionParameter = new { Rank = rank, Rating = DataHelper.GlobalData.Rating }, // The parameter provided to your function
			};
			// On success the cloud function's result is parsed as EndGameData and its rating and
			// currency are applied; a failure is only logged.
			PlayFabClientAPI.ExecuteCloudScript(request, response =>
			{
				var resultData = JsonSerializer.Deserialize(typeof(EndGameData), response.FunctionResult.ToString()) as EndGameData;

				RatingHelper.UpdateRating(resultData.Rating);
				EconomicsHelper.UpdateEconomimcs(resultData.Currency);
			}, error => { Debug.LogError(error); });
		}

		private void UpdateTimer(int currentFrame)
		{
			int framesLeft = GameData.roundDurationFrames - currentFrame;
			// Sends the remaining time only when it is a whole multiple of 64 frames, treating 64
			// frames as a second: with 6400 frames, frame 64 leaves 6336 and sends 99.
			if (framesLeft % 64 == 0)
			{
				var secondsLeft = (float)framesLeft / 64;
				photonView.RPC(RPCMethods.RpcUpdateTimer.ToString(), PhotonTargets.All, secondsLeft);
			}
		}

		private GameObject SpawnLocalPlayer()
		{
			int team = PlayerObjectStore.GetPlayer(PhotonNetwork.player).team;

			var characterName = GameData.characterName;
			CharacterEquipmentData currentEquipment = Container.Get<EquipmentHelper>().Current();
			var charaterPowerups = Container.Get<PowerupsHelper>().GetCharacterEquippedPowerups(characterName).Select(p => p.PowerupType);
			// This six-slot payload is sent with the network spawn: team, character, skin, helmet,
			// weapon and powerup types. SpawnAIPlayer builds the same layout for bots.
			object[] instantiationData = new object[]
			{
				team, currentEquipment.CharacterName, currentEquipment.SelectedSkinId,
				currentEquipment.SelectedHelmetId, currentEquipment.SelectedWeaponId,
				charaterPowerups.ToArray()
			};
			// The prefab name is an underscore plus the character name after ReplaceWhiteSpace,
			// and the spawn point is the one for the player's team.
			return PhotonNetwork.Instantiate("_" + characterName.ReplaceWhiteSpace(), spawnPositions[team].transform.localPosition, Quaternion.identity, 0, instantiationData);
		}

		private void SpawnMissingAIPlayers()
		{
			// Fills the room up to MAX_PLAYER_IN_ROOM with bots: with a limit of 4 and 2 players,
			// two bots are added, and a full room adds none.
			int missingPlayerCount = GameConstants.MAX_PLAYER_IN_ROOM - PlayerObjectStore.playerCount;
			for (int i = 0; i < missingPlayerCount; i++)
			{
				AddBot();
			}
		}

		void AddBot()
		{
			string botName = AiHelper.GetAIName();
			PlayerObject botPlayer = PlayerObjectStore.CreateAIPlayer(botName);
			RoundEventHolder.Dispatcher.Broadcast(RoundEvents.UpdatePlayerLobbyPicture, botPlayer.team, botPlayer.characterName);
			// Other clients, including later joiners through buffering, create the bot's
			// PlayerObject by name; only this client spawns its character.
			photonView.RPC("RpcAddBot", PhotonTargets.OthersBuffered, botName);
			botPlayer.character = SpawnAIPlayer(botPlayer.team, botPlayer.characterName);
		}

		private GameObject SpawnAIPlayer(int team, string characterClass)
		{
			GameData.aiDifficultyFactor = AiHelper.GetAIDifficutly(DataHelper.GlobalData.Rating);

			var aiPowerups = Container.Get<PowerupsHelper>().GetAIPowerups();
			object[] instantiationData = new object[]
			{
				team, characterClass, characterClass + "-Skin00" + Random.Range(1, 4),
				"Helmet00" + Random.Range(0, 9), characterClass + "-Weapon00" + Random.Range(1, 5),
				aiPowerups.ToArray()
			};
			Vector3 position = Vector3.zero;
			// A bot on team 0, or on a team outside the spawn list, spawns at the origin.
			if (team > 0 && team < spawnPositions.Length)
			{
				position = spawnPositions[team].transform.localPosition;
			}
			return SpawnHelper.SpawnAIPlayer(characterClass, position, Quaternion.identity, instantiationData);
		}

		public void AddPoint(PlayerStatus player1Status, PlayerStatus player2Status, short abilityId, int points)
		{
			PlayerObject owner;
			// A character without a Photon owner is looked up by its team instead.
			if (player1Status._photonView.owner != null)
			{
				owner = PlayerObjectStore.GetPlayer(player1Status._photonView.owner);
			}
			else
			{
				owner = PlayerObjectStore.GetPlayer(player1Status.team);
			}
			PlayerObject target;
			if (player2Status._photonView.owner != null)
			{
				target = PlayerObjectStore.GetPlayer(player2Status._photonView.owner);
			}
			else
			{
				target = PlayerObjectStore.GetPlayer(player2Status.team);
			}
			// The point is added locally first and reaches the others through the buffered
			// RpcAddPoint, while the new total and the combat log go to every client.
			PlayerObjectStore.AddPoint(owner);
			photonView.RPC(RPCMethods.RpcAddPoint.ToString(), PhotonTargets.OthersBuffered, owner.team);
			photonView.RPC(RPCMethods.RpcUpdateScore.ToString(), PhotonTargets.All, owner.score, player1Status.team);
			photonView.RPC(RPCMethods.RpcUpdateCombatLog.ToString(), PhotonTargets.All, owner.name, target.name, 
				player1Status.team, player2Status.team, abilityId);
		}

		public int GetLocalFrame()
		{
			return localFrame;
		}

		public Vector3 GetNextSpawnPosition()
		{
			return spawnPositions[Random.Range(0, spawnPositions.Length)].transform.localPosition;
		}

		private void PhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
			PlayerObjectStore.RemovePlayer(otherPlayer);
			// The master client replaces a leaving player with a bot while the room is below its
			// limit.
			if (PhotonNetwork.isMasterClient && (GameConstants.MAX_PLAYER_IN_ROOM - PlayerObjectStore.playerCount) > 0)
			{
				AddBot();
			}
		}

		void DisconnectedFromPhoton()
		{
			// Restores normal time, so a disconnect during the end-of-round slow-down does not
			// leave the game frozen.
			Time.timeScale = 1f;
			if (gameStarted && !gameEnded)
				AnalyticsSender.LogEvent("Disconnected", "Gameplay", PhotonNetwork.GetPing());
		}

		[PunRPC]
		public void RpcStartGame()
		{
			StartCoroutine(GameCoroutine());
		}

		[PunRPC]
		public void RpcEndRound()
		{
			StartCoroutine(EndGameRoutine());
		}

		[PunRPC]
		public void RpcUpdateTimer(float secondsLeft)
		{
			RoundEventHolder.Dispatcher.Broadcast(RoundEvents.UpdateTime, secondsLeft);
		}

		[PunRPC]
		public void RpcUpdateCountdownTimer(int secondsLeft)
		{
			RoundEventHolder.Dispatcher.Broadcast(RoundEvents.UpdateCountdownTimer, secondsLeft);
			if (secondsLeft < 0)
			{
				RoundEventHolder.Dispatcher.Broadcast(RoundEvents.CountdownEnd);
			}
		}

		[PunRPC]
		public void RpcUpdateScore(int score, int team)
		{
			RoundEventHolder.Dispatcher.Broadcast(RoundEvents.UpdateScore, score, team);
		}

		[PunRPC]
		public void RpcAddBot(string name)
		{
			PlayerObject botPlayer = PlayerObjectStore.CreateAIPlayer(name);
			RoundEventHolder.Dispatcher.Broadcast(RoundEvents.UpdatePlayerLobbyPicture, botPlayer.team, botPlayer.characterName);
		}

		[PunRPC]
		public void RpcAddPoint(int team)
		{
			PlayerObject player = PlayerObjectStore.GetPlayer(team);
			PlayerObjectStore.AddPoint(player);
		}

		[PunRPC]
		public void RpcUpdateCombatLog(string player1, string player2, int team1, int team2,  short abilityId )
		{
			var data = new object[]{player1, player2, team1, team2, abilityId};
			RoundEventHolder.Dispatcher.Broadcast(RoundEvents.UpdateCombatLog, data);
			Container.Get<RoundProgressionManager>().OnUpdateCombatLog(player1, player2, team1, team2, abilityId);
		}

		[PunRPC]
		public void RpcSaveScores(int[] playerScores, string[] playerClasses, int[] playerTeams, string[] playerNames, string[] playerSkins, string[] playerHelmets, string[] playerWeapons, bool[] playerAI, int playerRank)
		{
			List<PlayerObject> playerObjectList = new List<PlayerObject>();
			// The arrays are parallel and indexed by player, so each must be at least as long as
			// playerScores.
			for (int i = 0; i < playerScores.Length; i++)
			{
				PlayerObject playerObject = new PlayerObject();
				playerObject.score = playerScores[i];
				playerObject.characterName = playerClasses[i];
				playerObject.team = playerTeams[i];
				playerObject.name = playerNames[i];
				playerObject.skinId = playerSkins[i];
				playerObject.helmetId = playerHelmets[i];
				playerObject.weaponId = playerWeapons[i];
				playerObject.isBot = playerAI[i];
				playerObjectList.Add(playerObject);
			}
			DataHelper.GlobalData.PlayersScore = playerObjectList;
			DataHelper.GlobalData.PlayerRank = playerRank;
		}
	}
}
