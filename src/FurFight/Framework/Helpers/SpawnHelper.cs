/*
 * Creates Photon network objects for players. AI bots are spawned as scene objects from a path
 * built from the character name. The local player is spawned from a prefab chosen by character
 * class. Both pass instantiationData on to Photon. The IService part only reports SpawnHelper as
 * its type, and Dispose does nothing.
 */
using FurFight.Framework.Services;
using Photon;
using System;
using UnityEngine;

namespace FurFight.Framework.Helpers
{
    public class SpawnHelper : IDisposable, IService
    {
        Type IService.ServiceType { get { return typeof(SpawnHelper); } }

        void IDisposable.Dispose() { }

        /// <summary>
        /// Spaces are stripped from the name, so "Red Panda" loads "BotCharacters/_RedPandaBot". As
        /// a scene object it belongs to the room rather than to the creating client, and 0 is the
        /// group.
        /// </summary>
        public static GameObject SpawnAIPlayer(string characterName, Vector3 spawnPosition, Quaternion orientation, object[] instantiationData)
        {
            return PhotonNetwork.InstantiateSceneObject(
                string.Format("BotCharacters/_{0}Bot", characterName.Replace(" ", string.Empty)),
                spawnPosition,
                orientation,
                0,
                instantiationData);
        }

        public static GameObject SpawnLocalPlayer(int characterClass, Vector3 spawnPosition, Quaternion orientation, object[] instantiationData)
        {
            GameObject localPlayer = null;

            // The int is cast to CharacterClasses, and each listed class maps to a fixed prefab
            // name in group 0.
            switch ((CharacterClasses)characterClass)
            {
                case CharacterClasses.Lemur:
                    localPlayer = PhotonNetwork.Instantiate("_Lemur", spawnPosition, orientation, 0, instantiationData);
                    break;
                case CharacterClasses.SlowLoris:
                    localPlayer = PhotonNetwork.Instantiate("_SlowLoris", spawnPosition, orientation, 0, instantiationData);
                    break;
                case CharacterClasses.RedPanda:
                    localPlayer = PhotonNetwork.Instantiate("_RedPanda", spawnPosition, orientation, 0, instantiationData);
                    break;
                case CharacterClasses.Meerkat:
                    localPlayer = PhotonNetwork.Instantiate("_Meerkat", spawnPosition, orientation, 0, instantiationData);
                    break;
                case CharacterClasses.PolarBear:
                    localPlayer = PhotonNetwork.Instantiate("_PolarBear", spawnPosition, orientation, 0, instantiationData);
                    break;
                case CharacterClasses.Llamas:
                    localPlayer = PhotonNetwork.Instantiate("_Leopard", spawnPosition, orientation, 0, instantiationData);
                    break;
                case CharacterClasses.Echidnas:
                    localPlayer = PhotonNetwork.Instantiate("_Echidnas", spawnPosition, orientation, 0, instantiationData);
                    break;
            }

            // A value that matches no case leaves localPlayer null, so callers get null rather
            // than an exception.
            return localPlayer;
        }
    }
}
