/*
 * A currency whose code is the name of the DI member of CurrencyCode, assigned once the base
 * constructor has stored the value and sprite.
 */
using UnityEngine;

namespace FurFight.Framework.Economics
{
	/// <summary>
	/// Diamonds currency
	/// </summary>
	public sealed class Diamonds : Currency
	{
		public Diamonds(int initValue, Sprite sprite = null) : base(initValue, sprite)
		{
			currencyCode = CurrencyCode.DI.ToString();
		}
	}
}
