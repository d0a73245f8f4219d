/*
 * Moves four named characters to the end of the catalog list and sorts players by descending
 * Photon ID.
 */
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace FurFight.Framework.Helpers
{
	public static class SortHelper
	{
		public static List<CatalogItem> SortCharacterList(List<CatalogItem> characters)
		{
			// false sorts before true and each later key breaks ties, giving the other characters
			// first, then RedPanda, Lemur, Meerkat, SlowLoris.
			var result =
				from i in characters
				orderby i.DisplayName == "SlowLoris",
					i.DisplayName == "Meerkat",
					i.DisplayName == "Lemur",
					i.DisplayName == "RedPanda"
				select i;
			return result.ToList();
		}

		public static List<PhotonPlayer> SortPlayerList(this List<PhotonPlayer> players)
		{
			var result = from i in players orderby i.ID descending select i;
			return result.ToList();
		}
	}
}
