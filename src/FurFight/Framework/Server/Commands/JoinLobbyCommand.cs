/*
 * Joins Photon's lobby under the default lobby name as an SQL-type lobby; the outcome arrives
 * through Photon's own callbacks.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.EventSystem;

namespace FurFight.Framework.Server.Commands
{
    public sealed class JoinLobbyCommand : BaseServerCommand<string, string>
    {
        public JoinLobbyCommand() {

        }

        public override void Execute() {
            TypedLobby lobby = new TypedLobby(GameConstants.DEFAULT_LOBBY_NAME, LobbyType.SqlLobby);
            PhotonNetwork.JoinLobby(lobby);
        }
    }
}
