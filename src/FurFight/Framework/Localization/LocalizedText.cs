/*
 * Keeps a UI Text showing the translation for textId in the current language. It applies the text
 * at Start and again on each LangaugeChanged until the component is destroyed. Numbers in the text
 * currently shown fill the [number_N] placeholders in the translation.
 */
using System;
using System.Linq;
using FurFight.Framework.Constans;
using FurFight.Framework.Helpers;
using FurFight.Framework.Services;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.Framework.Localization
{
	[RequireComponent(typeof(Text))]
	public sealed class LocalizedText : MonoBehaviour
	{
		[SerializeField]
		private string textId = string.Empty;
		[SerializeField]
		private bool textAllCaps;
		
		private Text text;

		public string TextId
		{
			get { return textId; }
			// Setting the id reloads at once. Before Start, though, the Text is not cached yet, so
			// nothing changes until Start runs.
			set
			{
				textId = value;
				LoadText();
			}
		}

		public bool TextAllCaps
		{
			get { return textAllCaps; }
			set { textAllCaps = value; }
		}

		void Start()
		{
			if (text == null)
			{
				Init(GetComponent<Text>());
			}

			LocalizationManager localizationManager = Services.Container.Contains<LocalizationManager>()
				? Services.Container.Get<LocalizationManager>()
				: null;
			
			// If no LocalizationManager is registered at Start, the component never subscribes and
			// keeps its current text.
			if (localizationManager != null)
			{ 
				localizationManager.LangaugeChanged += OnLanguageChanged;
			}
		}

		void OnDestroy()
		{
			LocalizationManager localizationManager = Services.Container.Contains<LocalizationManager>()
				? Services.Container.Get<LocalizationManager>()
				: null;
			
			if (localizationManager != null)
			{
				localizationManager.LangaugeChanged -= OnLanguageChanged;
			}
		}

		private void Init(Text text)
		{
			this.text = text;

			OnLanguageChanged();
		}

		private void OnLanguageChanged()
		{
			if (!Services.Container.Contains<LocalizationManager>())
			{
				return;
			}
			
			LocalizationManager manager = Services.Container.Get<LocalizationManager>();
			
			if (manager != null && this.text != null)
			{
				string originalText = text.text;
				string translation = manager.GetTranslate(this.textId);

				// A null or empty translation keeps the text already shown, though caps are still
				// applied.
				if (!string.IsNullOrEmpty(translation))
				{
					string[] numbers = text.text.ExtractNumberStrings();

					// Placeholders are filled from index 0 upward and stop at the first missing
					// index or when the numbers run out. For example, "Wins: [number_0]" over
					// shown text "Wins: 12" becomes "Wins: 12" if ExtractNumberStrings yields
					// "12".
					for (int i = 0; translation.Contains(string.Format("[number_{0}]", i)); i++)
					{
						if (numbers.Count() <= i)
							break;
						
						translation = translation.Replace(string.Format("[number_{0}]", i), numbers[i]);
					}

					originalText = translation;
				}
				
				if (textAllCaps)
				{
					text.text = originalText.ToUpper();
				}
				else
				{
					text.text = originalText;
				}
			}
		}

		public void LoadText()
		{
			OnLanguageChanged();
		}
	}

}
