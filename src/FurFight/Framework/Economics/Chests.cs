/*
 * A currency whose code is the name of the CH member of CurrencyCode.
 */
namespace FurFight.Framework.Economics
{
	public class Chests : Currency
	{
		public Chests(int initValue, UnityEngine.Sprite sprite = null) : base(initValue, sprite)
		{
			currencyCode = CurrencyCode.CH.ToString();
		}
	}
}
