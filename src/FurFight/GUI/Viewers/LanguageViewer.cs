/*
 * Lets the player pick the interface language from a dropdown. Start waits for the localization
 * manager to be ready, and Init then fills the options from the available languages and preselects
 * the current one. Only after that is the change listener attached, so later picks are passed to
 * ChangeLanguage by option text.
 */
using System.Linq;

using FurFight.Framework.Localization;
using FurFight.Framework.Services;

using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
	public sealed class LanguageViewer : BaseViewer
	{
		[SerializeField]
		private Dropdown dropdown = null;

		private void Start()
		{
			LocalizationManager localizationManager = Container.Get<LocalizationManager>();

			// If the manager is already ready, Init runs at once; otherwise it is deferred to the
			// Ready event.
			if (localizationManager.IsReady == true)
			{
				Init();
			}
			else
			{
				localizationManager.Ready += Init;
			}
		}

		private void Init()
		{
			LocalizationManager localizationManager = Container.Get<LocalizationManager>();

			// Unsubscribing here makes Init a one-shot even when it was reached through Ready;
			// removing a handler that was never added does nothing.
			localizationManager.Ready -= Init;

			var dropdownOptions = localizationManager.AvailableLanguages.Select(lang => new Dropdown.OptionData(lang)).ToList();
			
			dropdown.options = dropdownOptions;
			
			Dropdown.OptionData currentOption = dropdownOptions.FirstOrDefault(option => option.text == localizationManager.CurrentLanguage);

			// If the current language is not among the options, the dropdown keeps whatever index
			// it already had.
			if (currentOption != null)
			{
				dropdown.value = dropdown.options.IndexOf(currentOption);
			}

			// The listener is added after the initial value is set, so preselecting the current
			// language does not call ChangeLanguage.
			dropdown.onValueChanged.AddListener(OnValueChanged);

			Show();
		}

		private void OnDestroy()
		{
			dropdown.onValueChanged.RemoveAllListeners();
		}

		private void OnValueChanged(int value)
		{
			// Option indices match the order of AvailableLanguages, so the option text is the
			// language name itself.
			Container.Get<LocalizationManager>().ChangeLanguage(dropdown.options[value].text);
		}
	}
}
