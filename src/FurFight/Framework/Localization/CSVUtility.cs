/*
 * Reads the tab-separated localization table from the LocalizationCSV text resource and makes one
 * LocalizedTextModel per row. Header cells after the first name the languages. Each later row
 * holds a text id and then translations matched to those languages by column position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.Localization.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace FurFight.Framework.Localization
{
	public sealed class CSVUtility
	{
		private const char DELIMITER = '\t';

		public static void ReadCSV(string fileName, Action<IEnumerable<LocalizedTextModel>> result)
		{
			// Resources.Load is synchronous, so result runs before ReadCSV returns.
			string localizationFile = Resources.Load<TextAsset>("LocalizationCSV").text;
			
			result(ParseTable(localizationFile));
		}

		static Action<IEnumerable<LocalizedTextModel>> onComplete = null;
		
		public static void SaveCSV(IEnumerable<LocalizedTextModel> localizedTextModels, string fileName)
		{
			
		}

		public static IEnumerable<LocalizedTextModel> ParseTable(string table)
		{
			List<LocalizedTextModel> models = new List<LocalizedTextModel>();
			// Rows split on Windows, Unix and old Mac line endings alike.
			string[] lines = System.Text.RegularExpressions.Regex.Split(table, "\r\n|\r|\n");
			lines = lines.Where(l => !string.IsNullOrEmpty(l)).ToArray();
			// Blank lines are already dropped, so the first remaining line is the header. A table
			// with no non-empty line makes First throw.
			List<string> languages = lines.Take(1).First().Split(DELIMITER).Skip(1).ToList();
			lines.Skip(1).ToList().ForEach(line =>
			{
				string[] cells = line.Split(DELIMITER);
				LocalizedTextModel localizedModel = new LocalizedTextModel();
				localizedModel.textId = cells.First();
				localizedModel.translate = new Dictionary<string, string>();
				int i = 0;
				// Example: header "id\ten\tde" and row "play\tPlay\tSpielen" give textId "play"
				// with en→Play and de→Spielen. Cells beyond the last language are not stored, and
				// a short row lacks the languages of its missing cells.
				foreach (string cell in cells.Skip(1))
				{
					if (i >= cells.Skip(1).Count() || i >= languages.Count())
						break;

					// A language named twice in the header keeps the value from its later column.
					if (localizedModel.translate.ContainsKey(languages[i]))
					{
						localizedModel.translate.Remove(languages[i]);
					}
					
					localizedModel.translate.Add(languages[i], cell);
					i++;
				}
				
				models.Add(localizedModel);
			});			

			return models;
		}

		public static string GetPath()
		{
			return Application.dataPath + "/Resources";
		}
	}
}
