/*
 * Holds inspector-filled lists of weapon and hat prefabs, each with an on/off flag, behind a
 * scene-found singleton. The getters return fresh lists of the enabled prefabs, so callers can
 * change the result without touching the arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetsList : MonoBehaviour {
    public Weapons[] weapons;
    public Hats[] hats;

    private static AssetsList _instance;

    //Singleton
    public static AssetsList instance {
        get {
            if(_instance == null)
                _instance = FindObjectOfType(typeof(AssetsList)) as AssetsList;

            return _instance;
        }
    }

    private AssetsList() {
    }

    public List<GameObject> getWeapons() {

        List<GameObject> weapons = new List<GameObject>();
        for(int i = 0; i < this.weapons.Length; i++) {
            // An entry is returned only if it is enabled and its prefab carries an Asset
            // component; getHats applies the same two checks.
            if(this.weapons[i].enabled) {
                if(this.weapons[i].weapon.GetComponent<Asset>() != null)
                    weapons.Add(this.weapons[i].weapon);
            }
        }
        return weapons;
    }

    public List<GameObject> getHats() {
        List<GameObject> hats = new List<GameObject>();
        for(int i = 0; i < this.hats.Length; i++) {
            if(this.hats[i].enabled) {
                if(this.hats[i].hat.GetComponent<Asset>() != null)
                    hats.Add(this.hats[i].hat);
            }
        }
        return hats;
    }

    /// <summary>
    /// Unlike getWeapons, this returns every enabled weapon whether or not it has an Asset
    /// component, and it leaves hats out.
    /// </summary>
    public List<GameObject> getAssets() {
        List<GameObject> assets = new List<GameObject>();
        for(int i = 0; i < this.weapons.Length; i++) {
            if(this.weapons[i].enabled) {
                assets.Add(this.weapons[i].weapon);
            }
        }
        return assets;
    }

    /// <summary>
    /// Serializable, so each entry shows in the inspector as a checkbox plus a prefab slot.
    /// </summary>
    [System.Serializable]
    public struct Hats {
        public bool enabled;
        public GameObject hat;
    }

    [System.Serializable]
    public struct Weapons {
        public bool enabled;
        public GameObject weapon;
    }
}
