using UnityEngine;

namespace FurFight.Framework.Constans
{
	/// <summary>
	/// Lists all the constant values used within the game.
	/// </summary>
	public sealed class GameConstants
	{
		/// <summary>
		/// Default Constructor for the GameConstants class.
		/// </summary>
		public GameConstants() { }

		/// <summary>
		/// Version of the Unity Game Configuration Table to use. Change whenever table updates.
		/// </summary>
		public static readonly int BUNDLE_VERSION = 22;

		/// <summary>
		/// ID of the game in PlayFab. Needed for all PlayFab calls.
		/// </summary>
		public static readonly string PLAYFAB_TITLE = "YOUR_PLAYFAB_TITLE_ID";

		/// <summary>
		/// Project ID of the google project being using. Needed for AppRate plugin.
		/// </summary>
		public static readonly string GOOGLE_PROJECT_ID = "YOUR_GOOGLE_PROJECT_ID";

		/// <summary>
		/// Max Number of players allowed in an online match.
		/// </summary>
		public static readonly byte MAX_PLAYER_IN_ROOM = 4;

		/// <summary>
		/// Name of the Lobby to use for Photon and PlayFab.
		/// </summary>
		public static readonly string DEFAULT_LOBBY_NAME = "FurFightLobby";

		/// <summary>
		/// Value to filter open rooms by to find invites for private matches with friends. 
		/// </summary>
		public static readonly string FRIENDS_ROOM_LABEL = "friendsRoom";

		/// <summary>
		/// Name of the key needed to access the matches counter pref.
		/// </summary>
		public static readonly string MATCHES_COUNTER_KEY = "matchesCounter";

		/// <summary>
		/// Name of the key needed to access the rewarded achievements pref.
		/// </summary>
		public static readonly string REWARDED_ACHIEVEMENTS_KEY = "RewardedAchievements";

		/// <summary>
		/// Name of the key needed to access the rate us pref.
		/// </summary>
		public static readonly string RATE_US_KEY = "RateUs";

		/// <summary>
		/// Threshold for number of matches played before asking to review in the store.
		/// </summary>
		public static readonly int MATCHES_FOR_RATE_US = 3;

		/// <summary>
		/// Key used to mark invitations.
		/// </summary>
		public static readonly string INVITATION_KEY = "|_Invitation_|";

		/// <summary>
		/// Compound name of the key used to access the Friends Invitations in pref.
		/// </summary>
		public static readonly string FRIENDS_INVITATIONS_KEY = "FriendsInvitaionData";

		/// <summary>
		/// Compound name of the key used to access the Play Individual Invitations in pref.
		/// </summary>
		public static readonly string PLAY_INVITATION_KEY = "PlayInvitationData";

		/// <summary>
		/// Name of the key to use to access the player's user rating pref.
		/// </summary>
		public static readonly string RATING_KEY = "userRating";

		/// <summary>
		/// Name of the key to use to access the player's AI difficulty pref.
		/// </summary>
		public static readonly string AIDIFFICULTY_KEY = "AiDifficultyFactor";

		/// <summary>
		/// Player name data.
		/// </summary>
		public static readonly string PLAYER_NAME_KEY = "playerName";

		/// <summary>
		/// Name of the key used to access the player id pref.
		/// </summary>
		public static readonly string PLAYER_ID_KEY = "playerId";

		/// <summary>
		/// Bool with true if the player has played once.
		/// </summary>
		public static readonly string HAS_PLAYED_KEY = "HasPlayed";

		/// <summary>
		/// Name of the key used to access the video settings pref.
		/// </summary>
		public static readonly string VIDEO_SETTINS_KEY = "videoSettings";

		/// <summary>
		/// Name of the key used to access the AI settings pref.
		/// </summary>
		public static readonly string AI_SETTINS_KEY = "AISettings";

		/// <summary>
		/// Name of the key used to access the saved language
		/// </summary>
		public static readonly string LANGUAGE_KEY = "en";

		/// <summary>
		/// Name of the key used to access the latest determined player's location.
		/// </summary>
		public static readonly string LOCATION_KEY = "UserLocation";

		/// <summary>
		/// Name of the key used to access the latest determined player's photon region.
		/// </summary>
		public static readonly string REGION_KEY = "photonRegion";

		/// <summary>
		/// Name of the cached version of the app used by Photon
		/// </summary>
		public static readonly string PUN_GAME_VERSION_KEY = "0.dev";

		/// <summary>
		/// Name of the leader board used on PlayFab and local servers.
		/// </summary>
		public static readonly string LEADERBOARD_ID = "Fur Fight Leaderboard";

		/// <summary>
		/// Path to the directory for the saved screen shots.
		/// </summary>
		public static readonly string SCREENSHOTS_DIRECTORY_PATH = Application.persistentDataPath + "/Data/ScreenShots";

		/// <summary>
		/// Name of the key used to track if the user history should be deleted from local disk.
		/// </summary>
		public static readonly string DELETE_PREFS = "DeletePrefsBeta2";

		/// <summary>
		/// Name of the default language to used if not language determined.
		/// </summary>
		public static readonly string DEFAULT_LANGUAGE = "English";

		/// <summary>
		/// Amount to adjust the players rating by after a 1v1 match.
		/// </summary>
		public static readonly float RATING_CHANGE_AMOUNT = 0.8f;

		/// <summary>
		/// Fixed rating used to determine bot difficulty without need to read from DB.
		/// </summary>
		public static readonly int BOT_RATING = 1800;

		/// <summary>
		/// Number of matching rooms to fetch when joining a public 1 vs 1 match.
		/// </summary>
		public static readonly int MATCHING_ROOMS_COUNT = 2;

		/// <summary>
		/// How many power ups abilities a player can have.
		/// </summary>
		public static readonly int CHARACTER_POWERUPS_COUNT = 3;

		/// <summary>
		/// How many levels a player abilities can attain.
		/// </summary>
		public static readonly int POWERUPS_MAX_LEVEL = 5;

		/// <summary>
		/// What rating should a new player have before their first match.
		/// </summary>
		public static readonly int START_RATING = 1000;

		/// <summary>
		/// How many daily and weekly quests are available.
		/// </summary>
		public static readonly int DAILY_QUESTS_COUNT = 3;

		/// <summary>
		/// The Catelog ID for the Character items. Should match PlayFab Catalog.
		/// </summary>
		public static readonly string CHARACTER_STORE_ID = "CharacterStore";

		/// <summary>
		/// The Catelog ID for the Weapon items. Should match PlayFab Catalog.
		/// </summary>
		public static readonly string WEAPONS_STORE_ID = "WeaponStore";

		/// <summary>
		/// The Catelog ID for the Helmets items. Should match PlayFab Catalog.
		/// </summary>
		public static readonly string HELMETS_STORE_ID = "HelmetStore";

		/// <summary>
		/// The Catelog ID for the Skin items. Should match PlayFab Catalog.
		/// </summary>
		public static readonly string SKINS_STORE_ID = "SkinStore";

		/// <summary>
		/// The Catelog ID for the Powers items. Should match PlayFab Catalog.
		/// </summary>
		public static readonly string POWERUPS_STORE_ID = "PowerupsStore";

		/// <summary>
		/// The Catelog ID for the Chest items. Should match PlayFab Catalog.
		/// </summary>
		public static readonly string CHESTS_STORE_ID = "ChestStore";

		/// <summary>
		/// The Drop Table ID for the Chest items. Should match PlayFab Drops.
		/// </summary>
		public static readonly string CHESTS_DROP_TABLE = "Chest-002-DropTable";

		/// <summary>
		/// Key word for Characters items. Should match Unity Table and PlayFab.
		/// </summary>
		public static readonly string CHARACTER_KEYWORD = "Character";

		/// <summary>
		/// Key word for Weapon items. Should match Unity Table and PlayFab.
		/// </summary>
		public static readonly string WEAPON_KEYWORD = "Weapon";

		/// <summary>
		/// Key word for Skins items. Should match Unity Table and PlayFab.
		/// </summary>
		public static readonly string SKIN_KEYWORD = "Skin";

		/// <summary>
		/// Key word for Helmet items. Should match Unity Table and PlayFab.
		/// </summary>
		public static readonly string HELMET_KEYWORD = "Helmet";

		/// <summary>
		/// Key word for Powerups items. Should match Unity Table and PlayFab.
		/// </summary>
		public static readonly string POWERUP_KEYWORD = "Powerup";

		/// <summary>
		/// The array of ability powerups. Should match Unity Table and PlayFab.
		/// </summary>
		public static readonly string[] DEFAULT_POWERUPS = new string[] { "HealthPack", "FrostNova", "QuadDamage" };

		/// <summary>
		/// The colors to represent player's teams.
		/// </summary>
		public static readonly Color[] TEAM_COLORS = new Color[] { new Color(49f/255f, 145f/255f, 1f, 1f), new Color(1f, 65f/255f, 59f/255f, 1f), new Color(1f, 191f/255f, 61f/255f, 1f), new Color(134f/255f, 241f/255f, 58f/255f, 1f) };

		/// <summary>
		/// The colors to represent item rarities.
		/// </summary>
		public static readonly Color[] RARITY_COLORS = new Color[] { new Color(49f / 255f, 145f / 255f, 1f, 1f), new Color(158f / 255f, 4f / 255f, 158f / 255f, 1f), new Color(1f, 191f / 255f, 61f / 255f, 1f), new Color(1f, 235f / 255f, 171f / 255f, 1f) };

		/// <summary>
		/// Time threshold to determine is a player is trying to hold down a key.
		/// </summary>
		public static readonly float ABILITY_INPUT_DELAY = 0.15f;

		/// <summary>
		/// Time threshold to determine is a player is holding a key for long.
		/// </summary>
		public static readonly float ABILITY_INPUT_DELAY_LONG = 0.25f;
	}
}
