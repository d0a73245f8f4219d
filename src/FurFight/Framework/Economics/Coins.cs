/*
 * A currency whose code is the name of the CO member of CurrencyCode, set after the base
 * constructor stores the starting value and sprite.
 */
using UnityEngine;

namespace FurFight.Framework.Economics
{
	/// <summary>
	/// Game coins currency
	/// </summary>
	public sealed class Coins : Currency
	{
		public Coins(int initValue, Sprite sprite = null) : base(initValue, sprite)
		{
			currencyCode = CurrencyCode.CO.ToString();
		}
	}
}
