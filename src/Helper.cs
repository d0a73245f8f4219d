/*
 * Static helpers. One caches a component lookup; the other two read and write Photon player custom
 * properties, using a caller-held value instead when the game runs offline.
 */
using System.Collections;
using UnityEngine;

public class Helper
{
    public static T GetCachedComponent<T>(GameObject gameObject, ref T cachedComponent) where T : MonoBehaviour
    {
        // If GetComponent finds nothing, the cache stays null and the lookup repeats on the next
        // call.
        if (cachedComponent == null)
        {
            cachedComponent = gameObject.GetComponent<T>();
        }

        return cachedComponent;
    }

    public static T GetCustomProperty<T>(PhotonView view, string property, T offlineValue, T defaultValue)
    {
        // Offline mode ignores the view entirely and returns the caller's offline value.
        if (PhotonNetwork.offlineMode)
            return offlineValue;

        if (view != null && view.owner != null && view.owner.customProperties.ContainsKey(property))
            return (T)view.owner.customProperties[property];

        return defaultValue;
    }

    public static void SetCustomProperty<T>(PhotonView view, string property, ref T offlineVariable, T value)
    {
        if (PhotonNetwork.offlineMode)
            offlineVariable = value;
        else
        {
            var customProperty = new ExitGames.Client.Photon.Hashtable();
            customProperty.Add(property, value);
            view.owner.SetCustomProperties(customProperty, null, false);
        }
    }
}
