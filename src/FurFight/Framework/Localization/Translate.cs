/*
 * Translates a text word by word. TranslateText splits it into words, starts one coroutine per
 * word that fetches a translation page and scrapes the translated text from it, and hands each
 * result to TranslateHelper.ChangeWord. The helper stores each pair and counts the replies. Once
 * the count equals the number of words, it rebuilds the source text with every word replaced and
 * raises Translated once, which carries the caller's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FurFight.Framework.Localization
{
	public sealed class TranslateHelper
	{
		/// <summary>
		/// Starting with an empty handler lets ChangeWord raise the event without a null check.
		/// </summary>
		public event Action<string> Translated = x => { };
		//fields
		private int translatedWordsCount = 0;
		private string sourceText;
		private readonly IEnumerable<string> wordsToTranslate;
		private readonly Dictionary<string, string> translations = new Dictionary<string, string>();

		//constructor
		public TranslateHelper(string sourceText)
		{
			this.sourceText = sourceText;
			// This is a lazy query, so GetWords re-runs the split each time it is enumerated or
			// counted. Repeated words stay in, so "a b a" yields three words, three requests and
			// three ChangeWord calls, which keeps the count check in ChangeWord consistent.
			wordsToTranslate = System.Text.RegularExpressions.Regex.Split(sourceText, @"\W+").Where(word => !string.IsNullOrEmpty(word));
		}

		//properties
		public IEnumerable<string> GetWords { get { return wordsToTranslate; } }

		public void ChangeWord(string sourceWord, string translatedWord)
		{
			translations[sourceWord] = translatedWord;
			translatedWordsCount++;
			// Each whole word of the source is swapped once, so translations never touch each other.
			if (translatedWordsCount == GetWords.Count())
				Translated(System.Text.RegularExpressions.Regex.Replace(sourceText, @"\w+", m => translations.ContainsKey(m.Value) ? translations[m.Value] : m.Value));
		}

	}

	public sealed class Translate : MonoBehaviour
	{
		public void TranslateText(string sourceText, string sourceLang, string targetLang, Action<string> onTranslated)
		{
			TranslateHelper helper = new TranslateHelper(sourceText);
			helper.Translated += onTranslated;
			foreach (string word in helper.GetWords)
			{
				StartCoroutine(TranslateWord(word, sourceLang, targetLang, helper.ChangeWord));
			}
		}

		IEnumerator TranslateWord(string sourceText, string sourceLang, string targetLang, Action<string, string> onComplete)
		{
			string url = string.Format("http://www.google.com/translate_t?hl=en&ie=UTF8&text={0}#auto/{1}", sourceText, targetLang);

			WWW www = new WWW(url.Trim());
			yield return www;

			if (www.isDone)
			{
				// A failed request or a page without the translation keeps the word as it is, so the
				// text is still handed back.
				if (string.IsNullOrEmpty(www.error) && www.text.Contains("<span title=\"") && www.text.Contains("</span>"))
				{
					string result = www.text;
					// Cuts to just after the first span title opening, then past that tag's
					// closing '>', then up to the next closing span, so ...<span
					// title="x">Hallo</span>... gives Hallo.
					result = result.Substring(result.IndexOf("<span title=\"") + "<span title=\"".Length);
					result = result.Substring(result.IndexOf(">") + 1);
					result = result.Substring(0, result.IndexOf(@"</span>"));
					onComplete(sourceText, result.Trim());
					Debug.LogError(result.Trim());
				}
				else
				{
					Debug.LogError(www.error);
					onComplete(sourceText, sourceText);
				}
			}
		}

	}
}
