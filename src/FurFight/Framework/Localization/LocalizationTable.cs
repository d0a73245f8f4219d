/*
 * Table of LocalizationRecord entries with a serialized default language code, which is en unless
 * set in the inspector.
 */
using ValviLix.UnityDatabase.Tables;
using FurFight.Framework.Localization.Data;
using UnityEngine;

namespace FurFight.Framework.Localization
{
	public sealed class LocalizationTable : BaseTable<LocalizationRecord>
	{
		[SerializeField]
		private LanguageCode languageCode = LanguageCode.en;

		#region Properties

		public LanguageCode DefaultLanguageCode
		{
			get { return this.languageCode; }
		}

		#endregion
	}
}
