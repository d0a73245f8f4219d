using UnityEngine;

/// <summary>
/// Defines methods for PUN instantiation and destruction of PhotonViews.
/// </summary>
/// <remarks>
/// Classes that implement this interface don't also have to be a MonoBehaviour.
///
/// The methods must return null, if they can't be handled (i.e. Instantiate
/// does not know the prefabId) or follow the corresponding contracts.
/// In Instantiate, this requires enabling the PhotonViews with
/// go.SetActive(true).
/// </remarks>
public interface IPunPrefabPool
{
    /// <summary>
    /// This is the signature of Instantiate required by PUN.
    /// </summary>
    /// <param name="prefabId">The id to find a prefab.</param>
    /// <param name="position">The position to use for the new GameObject or null, if no position should be applied.</param>
    /// <param name="rotation">The rotation to use for the new GameObject or null, if no rotation should be applied.</param>
    /// <returns>The prefabId of null, if the prefab is unknown.</returns>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>
    /// This is the signature of Destroy required by PUN.
    /// </summary>
    /// <remarks>
    /// If PUN should destroy the object, the implementation should just call Object.Destroy().
    /// </remarks>
    /// <param name="gameObject">The object to destroy.</param>
    void Destroy(GameObject gameObject);
}
