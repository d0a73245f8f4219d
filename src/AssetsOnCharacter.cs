/*
 * Attaches one hat to the head bone and one weapon to the hand bone, placing each by the defaults
 * on its Asset component. Adding an item first deactivates every child tagged "Asset" under that
 * bone. Start can spawn default items when setDefaultOnStart is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetsOnCharacter : MonoBehaviour {
    public Transform head;
    public Transform weaponHand;

    /// <summary>
    /// Grows on every add and is never trimmed, so getAllAssets also returns items that were later
    /// deactivated by a remove call.
    /// </summary>
    private List<GameObject> assets = new List<GameObject>();

    private Transform hat;
    private Transform weapon;

    public bool setDefaultOnStart;
    public Transform defaultHatAsset;
    public Transform defaultWeaponAsset;

    void Start() {
        if(setDefaultOnStart) {
            setDefaultAssets();
        }
    }

    public void addHat(Transform hat) {
        // The old hat is only deactivated, not destroyed or unparented, so it stays a child of
        // head.
        removeHat();
        hat.SetParent(head);
        // The item must carry an Asset component, or these reads throw. It must also be tagged
        // "Asset" for a later removeHat to find it.
        float persize = hat.GetComponent<Asset>().defaultScale;
        hat.transform.localPosition = hat.GetComponent<Asset>().defaultPosition;
        hat.transform.localRotation = Quaternion.Euler(hat.GetComponent<Asset>().defaultRotation);
        hat.transform.localScale = new Vector3(persize, persize, persize);
        this.hat = hat;

        assets.Add(this.hat.gameObject);
    }

    public void addWeapon(Transform weapon) {
        removeWeapon();
        weapon.SetParent(weaponHand);
        float persize = weapon.GetComponent<Asset>().defaultScale;
        weapon.transform.localPosition = weapon.GetComponent<Asset>().defaultPosition;
        weapon.transform.localRotation = Quaternion.Euler(weapon.GetComponent<Asset>().defaultRotation);
        weapon.transform.localScale = new Vector3(persize, persize, persize);
        this.weapon = weapon;

        assets.Add(this.weapon.gameObject);
    }

    public void removeHat() {
        // Only children tagged "Asset" are touched; other children of the bone stay active. The
        // hat field is cleared only if such a child exists.
        foreach(Transform child in head) {
            if(child.tag == "Asset") {
                child.gameObject.SetActive(false);
                hat = null;
            }
        }
    }

    public void removeWeapon() {
        foreach(Transform child in weaponHand) {
            if(child.tag == "Asset") {
                child.gameObject.SetActive(false);
                weapon = null;
            }
        }
    }

    public void setDefaultAssets() {
        if(defaultHatAsset != null) {
            // Spawned at the origin, then reparented; addHat overwrites the local position,
            // rotation and scale.
            Transform hat = Instantiate(defaultHatAsset, Vector3.zero, Quaternion.identity);
            addHat(hat);
        }
        if(defaultWeaponAsset != null) {
            Transform weapon = Instantiate(defaultWeaponAsset, Vector3.zero, Quaternion.identity);
            addWeapon(weapon);
        }
    }

    public GameObject[] getAllAssets() {
        return assets.ToArray();
    }
}
