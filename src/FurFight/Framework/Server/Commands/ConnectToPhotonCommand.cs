/*
 * Starts a Photon connection only when none exists and broadcasts status text as it goes. It
 * connects to a saved region when one was stored; otherwise Photon picks the region from its
 * settings.
 */
using FurFight.Framework.Helpers;
using FurFight.Framework.Constans;
using FurFight.Framework.EventSystem;

namespace FurFight.Framework.Server.Commands
{
    public sealed class ConnectToPhotonCommand : BaseServerCommand<string, string>
    {
        public ConnectToPhotonCommand() {

        }

        public override void Execute() {

            // Any state other than Disconnected, including one still connecting, makes Execute
            // return at once.
            if (PhotonNetwork.connectionState != ConnectionState.Disconnected) {
                return;
            }

            try
            {
                EventHolder.Dispatcher.Broadcast<string>(GlobalEvents.ConnectionStatusChanged, "Connecting...");

                if (SaverAndLoader.HasData(GameConstants.REGION_KEY))
                {
                    // The stored integer is cast straight to CloudRegionCode, so it must be a
                    // valid member of that enum.
                    int regionID = SaverAndLoader.Load(GameConstants.REGION_KEY, 0);
                    PhotonNetwork.ConnectToRegion((CloudRegionCode)regionID, GameConstants.PUN_GAME_VERSION_KEY);
                }
                else
                {
                    PhotonNetwork.ConnectUsingSettings(GameConstants.PUN_GAME_VERSION_KEY);
                    EventHolder.Dispatcher.Broadcast<string>(GlobalEvents.ConnectionStatusChanged, "Finding best region...");
                }

            }
            catch
            {

            }

        }
    }
}
