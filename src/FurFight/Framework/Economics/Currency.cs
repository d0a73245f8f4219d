/*
 * Base for currencies: keeps a running integer balance, a sprite and a code string that each
 * subclass constructor sets. Every member is an explicit ICurrency implementation, so callers must
 * use the interface.
 */
using UnityEngine;

namespace FurFight.Framework.Economics
{
	public abstract class Currency : ICurrency
	{
		private int current;

		protected string currencyCode;

		private readonly Sprite sprite;

		public Currency(int initValue, Sprite sprite)
		{
			current = initValue;
			this.sprite = sprite;
		}
		
		Sprite ICurrency.Image => sprite;

		int ICurrency.Current => current;

		string ICurrency.CurrencyCode => currencyCode;

		void ICurrency.Increase(int increaseValue)
		{
			current += increaseValue;
		}

		/// <summary>
		/// Subtracts with no floor, so decreasing 10 by 15 leaves a balance of -5.
		/// </summary>
		void ICurrency.Decrease(int decreaseValue)
		{
			current -= decreaseValue;
		}
	}
}
