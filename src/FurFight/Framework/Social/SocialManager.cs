namespace FurFight.Framework.Social
{
	using FurFight.Framework.Analytic;
	using FurFight.Framework.Constans;
	using FurFight.Framework.EventSystem;
	using FurFight.Framework.Helpers;
	using FurFight.Framework.Managers;
	using FurFight.Framework.Services;
	using FurFight.Framework.Social.Facebook;
	using FurFight.Framework.Social.Sharing;
	using PlayFab;
	using PlayFab.ClientModels;
	using System;
	using System.Globalization;
	using System.Text.RegularExpressions;
	using UnityEngine;
	using UnityEngine.SocialPlatforms;

	/// <summary>
	/// Registers for the rate-us and feedback events when constructed and has no matching removal,
	/// so each instance keeps its listeners for the life of the dispatcher.
	/// </summary>
	public sealed class SocialManager : IService
	{
		private readonly IFacebookPlatform facebookPlatform = new FacebookPlatform();

		private const string STORE_URL = "https://play.google.com/store/apps/details?id=";

		private const string RATE_US_REWARD_FUNCTION_NAME = "rateUsReward";
		private const string ACHIEVEMENTS_REWARD_FUNCTION_NAME = "collectAchievementReward";

		public SocialManager()
		{
			this.facebookPlatform.Init(this.OnFacebookPlatformInitialized);

			EventHolder.Dispatcher.AddListener(GlobalEvents.RateNow, this.RateUsNow);
			EventHolder.Dispatcher.AddListener<Rates>(GlobalEvents.RateUs, this.RateUs);
			EventHolder.Dispatcher.AddListener<string>(GlobalEvents.SendFeedback, this.SendFeedback);

			// Platform sign-in only logs its outcome; nothing else here waits on it.
			Social.localUser.Authenticate(success =>
			   {
				   Debug.Log(string.Format("Social authentication status: {0}", success));
			   });
		}

		Type IService.ServiceType
		{
			get { return typeof(SocialManager); }
		}

		public void LoginWithFacebook()
		{
			this.facebookPlatform.Login(this.OnLoggedIn, this.OnSocialError);
		}

		public void FacebookShare(Texture2D picture, string description)
		{
			// When not logged in, the share is dropped and only a login is started; the caller
			// must share again after login.
			if (!this.facebookPlatform.IsLoggedIn)
			{
				this.LoginWithFacebook();
				return;
			}

			// Keeps only the digits of the current UTC time to make a file name, so the exact
			// digits depend on the device culture's date format.
			var time = new Regex("[^\\d]").Replace(DateTime.UtcNow.ToString(CultureInfo.CurrentCulture.DateTimeFormat), string.Empty);
			var name = string.Format("ScreenShare{0}.png", time);
			// The caption gets a second ".png" appended to a name that already ends in ".png".
			var caption = name + ".png";
			var fbShareData = new FacebookShareData(name, caption, picture, description);
			this.facebookPlatform.Share(fbShareData, this.OnShareResultGot, this.OnSocialError);
		}

		public void GeneralShare(string imagePath, string shareMessage)
		{
			// Keeps the last "/" and everything after it, then puts that under the screenshots
			// directory; a path with no "/" makes Substring throw.
			imagePath = GameConstants.SCREENSHOTS_DIRECTORY_PATH + imagePath.Substring(imagePath.LastIndexOf("/"));
			GeneralSharing.ShareImage(imagePath, shareMessage);
		}

		public void CollectAchievementReward(string achievementId, Economics.ICurrency currency, Action onComplete, Action<string> onError)
		{
			PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest
			{
				FunctionName = ACHIEVEMENTS_REWARD_FUNCTION_NAME,
				FunctionParameter = new
				{
					achievementId = achievementId,
					currencyId = currency.CurrencyCode,
					currencyValue = currency.Current
				}
			}, response =>
			{
				// Refreshes the inventory before onComplete so the caller sees the reward granted
				// on the server.
				Container.Get<PlayFabManager>().UserInventory(null);
				onComplete();
			}, error =>
			{
				onError(error.ErrorMessage);
			});
		}

		private void OnFacebookPlatformInitialized()
		{
			Debug.Log("Facebook platform successfully initialized");
		}

		private void OnLoggedIn(string accessToken)
		{
			Debug.Log("Facebook login");

			EventHolder.Dispatcher.Broadcast(GlobalEvents.FacebookLoggedIn);
			var loginRequest = new LinkFacebookAccountRequest();
			loginRequest.AccessToken = accessToken;
			// The FacebookLoggedIn event is broadcast before linking finishes, so listeners cannot
			// assume the account is linked.
			PlayFabClientAPI.LinkFacebookAccount(loginRequest, result =>
			{
				Debug.Log("Linked with facebook");
			}, error => this.OnSocialError(new SocialErrorResult(error.ErrorMessage)));
		}

		private void OnShareResultGot()
		{
			Debug.Log("Facebook share success");
		}

		private void OnSocialError(SocialErrorResult result)
		{
			Debug.LogError(result.Reason);
		}

		private void RateUs(Rates rate)
		{
			// Removing the key marks the rate prompt as handled.
			SaverAndLoader.RemoveData(GameConstants.RATE_US_KEY);
			AnalyticsSender.LogEvent("RateGrade", "Stars", rate);
		}

		private void RateUsNow()
		{
			// The store page opens and the reward script runs without waiting for any rating to be
			// confirmed.
			Application.OpenURL(STORE_URL + Application.bundleIdentifier);
			var request = new ExecuteCloudScriptRequest();
			request.FunctionName = RATE_US_REWARD_FUNCTION_NAME;
			PlayFabClientAPI.ExecuteCloudScript(request, response =>
			{
				Container.Get<PlayFabManager>().UserInventory(null);
			}, error =>
			{
				Debug.LogError("Reward error: " + error.ErrorMessage);
			});
		}

		private void SendFeedback(string message)
		{
			AnalyticsSender.LogEvent("RateFeedback", "Sent", message);
		}
	}
}
