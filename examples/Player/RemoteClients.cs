using System.Linq;
using FurFight.Data;
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.Data.CharactersData.EquipmentData;
using FurFight.OtherScripts.GUIExtensions;
using UnityEngine;

namespace FurFight.Player
{
    /// <summary>
    /// The other clients of the room, on the arena's GameManager object: when the round starts
    /// (RpcStartGame), each of them spawns its own character as its GameManager would, owned by
    /// it, with the gear it named in its properties, at the spawn point of its team. The
    /// characters stand idle.
    /// </summary>
    public sealed class RemoteClients : MonoBehaviour
    {
        public GameObject[] spawnPositions;

        [PunRPC]
        public void RpcStartGame()
        {
            foreach (PhotonPlayer other in PhotonNetwork.otherPlayers)
            {
                PlayerObject player = PlayerObjectStore.GetPlayer(other);
                var gear = other.customProperties[GameConstants.CHARACTER_KEYWORD] as string;
                if (player == null || gear == null)
                {
                    continue;
                }

                var equipment = (CharacterEquipmentData)JsonSerializer.Deserialize(typeof(CharacterEquipmentData), gear);
                object[] data =
                {
                    player.team, equipment.CharacterName, equipment.SelectedSkinId, equipment.SelectedHelmetId, equipment.SelectedWeaponId,
                    new string[0]
                };
                PhotonNetwork.SimulateRemoteInstantiate(other, "_" + equipment.CharacterName.ReplaceWhiteSpace(),
                    spawnPositions[player.team].transform.localPosition, Quaternion.identity, 0, data);
            }
        }
    }
}
