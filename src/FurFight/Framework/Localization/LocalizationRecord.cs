/*
 * Serialized database record that ties a UI Text to its original text and to translations keyed by
 * LanguageCode. All three are exposed read-only through properties.
 */
using System;
using System.Collections.Generic;
using ValviLix.UnityDatabase.Records;
using FurFight.Framework.Localization.Data;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.Framework.Localization
{
	[Serializable]
	public sealed class LocalizationRecord : BaseRecord
	{
		[SerializeField]
		private Text textComponent;
		[SerializeField]
		private string originalText = string.Empty;
		[SerializeField]
		private Dictionary<LanguageCode, string> translatedWorls = new Dictionary<LanguageCode, string>();

		#region Properties

		public Text TextComponent
		{
			get { return this.textComponent; }
		}

		public string OriginalText
		{
			get { return this.originalText; }
		}

		public Dictionary<LanguageCode, string> TranslatedWorls
		{
			get { return this.translatedWorls; }
		}

		#endregion
		
		/// <summary>
		/// Looks up the entry for languageCode; on a miss, TryGetValue sets translatedText to null.
		/// </summary>
		public void SwitchLanguage(LanguageCode languageCode)
		{
			string translatedText = string.Empty;

			this.translatedWorls.TryGetValue(languageCode, out translatedText);
		}
	}
}
