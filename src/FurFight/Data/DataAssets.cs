/*
 * Reads a sequence of AssetData objects stored back to back with BinaryFormatter in a file under
 * Application.persistentDataPath, and creates that file empty when it is missing. Reading stops at
 * the first object that fails to deserialize, so the caller gets every object read before that
 * point, or an empty list for an empty file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using FurFight.Framework.CharactersFactory;
using UnityEngine;

namespace FurFight.Data
{
    public sealed class DataAssets
    {
        public static IEnumerable<AssetData> Load(string assetsDataFileName)
        {
            try
            {
                // Creating an empty file lets the open below succeed on first run; a failure here
                // is only logged, and then the FileStream constructor throws.
                if (!File.Exists(Application.persistentDataPath + "/" + assetsDataFileName))
                {
                    File.WriteAllText(Application.persistentDataPath + "/" + assetsDataFileName, string.Empty);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new FileStream(Application.persistentDataPath + "/" + assetsDataFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            List<AssetData> assets = new List<AssetData>();

            while (stream.Position != stream.Length)
            {
                try
                {
                    assets.Add((AssetData)formatter.Deserialize(stream));
                }
                catch (Exception e)
                {
                    Debug.LogException(e);

                    break;
                }
            }

            stream.Close();

            return assets;
        }
    }
}
