using System;

namespace FurFight.Framework.CharactersFactory
{
    /// <summary>
    /// Placement of a hat or weapon asset on a character: characterID is the character's index in
    /// the characters array, the transform values are local to the bone found by the path.
    /// </summary>
    [Serializable]
    public class AssetData
    {
        public int assetID;
        public int characterID;
        public string hatPath;
        public string weaponPath;
        public float posX, posY, posZ;
        public float rotX, rotY, rotZ;
        public float scaX, scaY, scaZ;
    }
}
