/*
 * Wraps PlayerPrefs for strings, ints and floats, and stores objects as JSON produced by
 * JsonSerializer. None of these methods call PlayerPrefs.Save, so they only set values.
 */
using FurFight.Data;
using UnityEngine;

namespace FurFight.Framework.Helpers
{
	public static class SaverAndLoader
	{
		public static bool HasData(string dataKey)
		{
			return PlayerPrefs.HasKey(dataKey);
		}

		public static void RemoveData(string dataKey)
		{
			PlayerPrefs.DeleteKey(dataKey);
		}

		public static void Save<T>(string dataKey, T dataToSave)
		{
			var jsonData = JsonSerializer.Serialize(typeof(T), dataToSave);
			Save(dataKey, jsonData);
		}

		public static void Save(string dataKey, string dataToSave)
		{
			PlayerPrefs.SetString(dataKey, dataToSave);
		}

		public static void Save(string dataKey, int dataToSave)
		{
			PlayerPrefs.SetInt(dataKey, dataToSave);
		}

		public static void Save(string dataKey, float dataToSave)
		{
			PlayerPrefs.SetFloat(dataKey, dataToSave);
		}

		public static T Load<T>(string dataKey) where T : class
		{
			// Reading with an empty-string default means a missing key and a stored empty string
			// both yield null instead of a deserialized object.
			var jsonData = Load(dataKey, string.Empty);
			if (string.IsNullOrEmpty(jsonData))
			{
				return null;
			}

			return (T) JsonSerializer.Deserialize(typeof(T), jsonData);
		}

		public static string Load(string dataKey, string defaultValue)
		{
			return PlayerPrefs.GetString(dataKey, defaultValue);
		}

		public static int Load(string dataKey, int defaultValue)
		{
			return PlayerPrefs.GetInt(dataKey, defaultValue);
		}

		public static float Load(string dataKey, float defaultValue)
		{
			return PlayerPrefs.GetFloat(dataKey, defaultValue);
		}
	}
}
