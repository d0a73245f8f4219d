/*
 * Marks a prefab as a wearable item and holds where and how large it is drawn on a character and
 * in the store. The getters expose its type and character restriction as enum names or as a
 * number.
 */
using UnityEngine;

public class Asset : MonoBehaviour {
    public enum assetType {
        weapon,
        hat,
        armor
    }

    public enum characterRestriction {
        _Archer,
        _Mage,
        _Rogue,
        _Warrior
    }

    [Header("Basic info")]
    public string name;
    public assetType type;
    public characterRestriction character;
    public Vector3 defaultRotation;
    public Vector3 storeRotation;
    [Header("Default transform values")]
    public Vector3 defaultPosition = new Vector3(0f,0f,0f);
    public float defaultScale = 1f;
    [Header("Store transform values")]
    public Vector3 storePosition = new Vector3(0f, 0f, 0f);
    public float storeScale = 130f;
    public string getAssetType() {
        return type.ToString();
    }
    public string getAssetCharacterRestriction() {
        // ToString returns the member name, leading underscore included, for example "_Rogue".
        return character.ToString();
    }
    public int getAssetCharacterRestrictionNumber() {
        // The declaration order sets the number: _Archer 0, _Mage 1, _Rogue 2, _Warrior 3.
        return (int)character;
    }
}
