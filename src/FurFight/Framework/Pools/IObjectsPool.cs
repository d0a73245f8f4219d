/*
 * Pool contract whose string-id Instantiate and Destroy match the signatures in IPunPrefabPool,
 * plus an Instantiate overload that takes a prefab GameObject.
 */
using UnityEngine;

namespace FurFight.Framework.Pools
{
    public interface IObjectsPool
    {
        GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation);
        GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
        void Destroy(GameObject gameObject);
    }
}
