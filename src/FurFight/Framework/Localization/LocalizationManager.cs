/*
 * Loads all localized text when constructed, restores the saved language, then serves translations
 * for the current language by text id. Changing language stores the choice through SaverAndLoader
 * and raises LangaugeChanged, which LocalizedText components listen to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.Constans;
using FurFight.Framework.Helpers;
using FurFight.Framework.Localization.Data;
using FurFight.Framework.Services;

namespace FurFight.Framework.Localization
{
	public sealed class LocalizationManager : IService
	{
		public const string FILE_NAME = "LocalizationCSV";

		#region Service

		Type IService.ServiceType
		{
			get { return typeof(LocalizationManager); }
		}

		#endregion
		
		#region Callbacks

		public event Action Ready = () => { };
		public event Action LangaugeChanged = () => { };

		#endregion

		private IEnumerable<LocalizedTextModel> textModels = new List<LocalizedTextModel>();
		private IEnumerable<string> availableLanguages = new List<string>();

		#region Properties

		public IEnumerable<string> AvailableLanguages { get { return this.availableLanguages;}}
		public string CurrentLanguage { get; private set; }
		public bool IsReady { get; private set; }
		#endregion

		public LocalizationManager()
		{
			// ReadCSV calls back before returning, so IsReady is already true and Ready has
			// already fired when the constructor ends. A handler attached afterwards never sees
			// Ready.
			CSVUtility.ReadCSV(FILE_NAME, OnLocalizationResultGot);
		}

		public void ChangeLanguage(string targetLanguage)
		{
			CurrentLanguage = targetLanguage;

			SaverAndLoader.Save(GameConstants.LANGUAGE_KEY, CurrentLanguage);
			
			LangaugeChanged();
		}

		public string GetTranslate(string textId)
		{
			string translation = string.Empty;
			
			if(textModels.Any())
			{
				LocalizedTextModel model = textModels.FirstOrDefault(model1 => model1.textId == textId);
				
				if (model != null)
				{
					// An id with no entry for CurrentLanguage returns null here, because
					// TryGetValue resets the out value. An unknown id or an empty table returns an
					// empty string.
					model.translate.TryGetValue(CurrentLanguage, out translation);
					
					return translation;
				}
			}
			
			return translation;
		}
		
		private void OnLocalizationResultGot(IEnumerable<LocalizedTextModel> textModels)
		{
			this.textModels = textModels;
			// The languages come from the first row's keys, so an empty table throws here.
			this.availableLanguages = this.textModels.FirstOrDefault().translate.Select(t => t.Key);

			string lang = SaverAndLoader.Load(GameConstants.LANGUAGE_KEY, GameConstants.DEFAULT_LANGUAGE);
			
			// The saved language is applied before Ready fires, so listeners can read text at once.
			ChangeLanguage(lang);

			IsReady = true;

			Ready();
		}
	}
}
