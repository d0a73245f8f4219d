/*
 * Looks up the caller's country code from an IP location web service and caches the parsed reply
 * in a static field for the rest of the process. CountryCode fetches only while nothing is cached;
 * a failed or unparsable fetch is logged and yields an empty string, and leaves the cache empty so
 * the next call tries again.
 */
using System;
using System.Net;
using FurFight.Data;
using UnityEngine;

namespace FurFight.Framework.Localization
{
	[Serializable]
	public class LocationData
	{
		public string ip { get; set; }
		public string hostname { get; set; }
		public string city { get; set; }
		public string region { get; set; }
		public string country { get; set; }
		public string loc { get; set; }
		public string org { get; set; }
	}

    public sealed class LocationDetector
    {
	    public LocationDetector()
	    {
	    }

		/// <summary>
		/// The service address can be overridden through an environment variable, read once when
		/// the class is first used.
		/// </summary>
		static readonly string LOCATION_SERVICE_URL = Environment.GetEnvironmentVariable("FURFIGHT_LOCATION_URL") ?? "http://ipinfo.io/";

	    private static LocationData locationData = null;

		public static string CountryCode()
	    {
		    if (locationData == null)
		    {
			    try
			    {
				    SetData();
			    }
			    catch (Exception ex)
			    {
				    Debug.LogError(ex.Message);
			    }
		    }
		    return (locationData ?? new LocationData {country = string.Empty}).country;
	    }

	    private static void SetData()
	    {
		    using (WebClient client = new WebClient())
		    {
			    string serverAnswer = client.DownloadString(LOCATION_SERVICE_URL);
			    locationData = JsonSerializer.Deserialize(typeof(LocationData), serverAnswer) as LocationData;
		    }
	    }
    }
}
