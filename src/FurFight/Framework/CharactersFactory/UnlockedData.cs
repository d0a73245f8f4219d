// UnlockedData.cs is a class for unlocked cosmetics (Skins, helmets, weapons).
namespace FurFight.Framework.CharactersFactory
{
	/// <summary>
	/// One unlocked cosmetic: the character, asset and skin ids together.
	/// </summary>
	[System.Serializable]
	public class UnlockedData
	{
		public int characterID;
		public int assetID;
		public int skinID;
	}
}
