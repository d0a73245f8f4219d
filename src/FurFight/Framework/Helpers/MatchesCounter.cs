/*
 * Reads the match count held in global data; Increase adds one locally, then sends the new count
 * to the server with a command.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.Server.Commands;
using FurFight.Framework.Server.Helpers;
using PlayFab;
using PlayFab.ClientModels;

namespace FurFight.Framework.Helpers
{
	public sealed class MatchesCounter {
		public static int Current{
			get{
				return DataHelper.GlobalData.MatchesCounter;
			}
		}

		public static void Increase(){
			DataHelper.GlobalData.MatchesCounter += 1;

			new UpdateMatchesCountCommand ().Execute ();
		}
	}
}
