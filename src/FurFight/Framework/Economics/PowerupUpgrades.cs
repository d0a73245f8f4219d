/*
 * A currency whose code string is the name of CurrencyCode.PU.
 */
namespace FurFight.Framework.Economics
{
	public class PowerupUpgrades : Currency
	{
		public PowerupUpgrades(int initValue, UnityEngine.Sprite sprite = null) : base(initValue, sprite)
		{
			currencyCode = CurrencyCode.PU.ToString();
		}
	}
}
