/*
 * One localization row: a text id and its translations, keyed by the language names from the table
 * header.
 */
using System.Collections.Generic;

namespace FurFight.Framework.Localization.Data
{
	public sealed class LocalizedTextModel
	{
		public string textId;
		public Dictionary<string, string> translate;

		public LocalizedTextModel() { }
		
		public LocalizedTextModel(string textId, Dictionary<string, string> translate)
		{
			this.textId = textId;
			this.translate = translate;
		}
	}
}
