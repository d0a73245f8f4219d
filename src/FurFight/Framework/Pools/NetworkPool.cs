/*
 * Keeps inactive copies of networked prefabs in per-id stacks, so they can be reused instead of
 * created and destroyed each time. Awake builds a stack for each prefab listed in the inspector,
 * fills it with StartCount instances and registers the pool as GameObjectHelper.objectsPool;
 * OnDestroy clears that registration. IObjectsPool.Instantiate pops a parked instance, or creates
 * one from the list or else from Resources, then places and activates it. IObjectsPool.Destroy
 * parks instances that carry a NetworkPoolObject and destroys everything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FurFight.OtherScripts.GUIExtensions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FurFight.Framework.Pools
{
    /// <summary>
    /// pool of networking objects
    /// </summary>
    public sealed class NetworkPool : MonoBehaviour, IObjectsPool
    {
        [SerializeField]
        private List<PoolPrefabData> prefabs = new List<PoolPrefabData>();

        /// <summary>
        /// Keyed by NetworkId. It holds only deactivated instances parented under the pool, and the
        /// last one returned is the first one reused.
        /// </summary>
        private readonly Dictionary<string, Stack<NetworkPoolObject>> pool = new Dictionary<string, Stack<NetworkPoolObject>>();

        #region Nested types

        [Serializable]
        private struct PoolPrefabData
        {
            [SerializeField]
            private NetworkPoolObject prefab;

            /// <summary>
            /// Range limits the inspector value to 1–10; Awake creates that many instances of each
            /// prefab.
            /// </summary>
            [SerializeField, Range(1, 10)]
            private uint startCount;

            public NetworkPoolObject Prefab
            {
                get { return prefab; }
            }

            public uint StartCount
            {
                get { return startCount; }
            }
        }

        #endregion

        #region Interface implementation

        GameObject IObjectsPool.Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            Debug.LogError(prefab.name);
            // Looks up by the name passed through RemoveAll rather than by the prefab reference,
            // so that name must match a pooled id or a Resources path.
            return Instantiate(prefab.name.RemoveAll("(Clone)", " "), position, rotation);
        }

        GameObject IObjectsPool.Instantiate(string prefabId, Vector3 position, Quaternion rotation)
        {
            Debug.LogError(prefabId);
            return Instantiate(prefabId, position, rotation);
        }

        void IObjectsPool.Destroy(GameObject go)
        {
            // Null is ignored. Objects without NetworkPoolObject are destroyed for real, since the
            // pool has no id to file them under.
            if (go == null)
            {
                return;
            }

            var poolObject = go.GetComponent<NetworkPoolObject>();
            if (poolObject != null)
            {
                AddToPool(poolObject);
            }
            else
            {
                Debug.LogWarningFormat("NetworkPool: object {0} has no NetworkPoolObject component it will be destroyed.", go.name);
                Destroy(go);
            }
        }

        #endregion

        #region Monobehavior
        private void Awake()
        {
            // Entries without a prefab are dropped first, so later lookups can read
            // p.Prefab.NetworkId on every entry.
            prefabs.RemoveAll(p => p.Prefab == null);

            // create base start pull
            foreach (var prefab in prefabs)
            {
                // Dictionary.Add throws on a repeated id, so two entries with the same NetworkId
                // stop Awake before the pool registers itself.
                pool.Add(prefab.Prefab.NetworkId, new Stack<NetworkPoolObject>());

                // create StartCount objects of the selected type
                for (int i = 0; i < prefab.StartCount; i++)
                {
                    // Example: with StartCount 3, three inactive instances are parked; four
                    // Instantiate calls then reuse those three and create a fourth.
                    var go = this.Create(prefab.Prefab.NetworkId);
                    if (go != null)
                    {
                        this.AddToPool(go.GetComponent<NetworkPoolObject>());
                    }
                }
            }

            //register objects pool
            Helpers.GameObjectHelper.objectsPool = this;
        }


        void OnDestroy()
        {
            Helpers.GameObjectHelper.objectsPool = null;
        }
        #endregion

        #region Private

        /// <summary>
        /// create instance of <paramref name="prefabId"/>
        /// </summary>
        /// <param name="prefabId"></param>
        /// <returns></returns>
        private GameObject Create(string prefabId)
        {
            // search in the pull
            var data = prefabs.FirstOrDefault(p => p.Prefab.NetworkId == prefabId);
            // FirstOrDefault on this struct list returns a default entry with a null Prefab when
            // no id matches, which leads to the Resources fallback under the same id.
            GameObject prefab = null;
            if (data.Prefab != null)
            {
                prefab = data.Prefab.gameObject;
            }

            // if not, try to take from resources
            prefab = prefab ?? Resources.Load(prefabId, typeof(GameObject)) as GameObject;

            if (prefab != null)
            {
                return Instantiate(prefab);
            }

            Debug.LogErrorFormat("NetworkPool: failed create {0}. Prefab isn't found.", prefabId);
            return null;
        }

        /// <summary>
        /// add <paramref name="instance"/> to the pool
        /// </summary>
        /// <param name="instance"></param>
        private void AddToPool(NetworkPoolObject instance)
        {
            // A stack is created on demand for ids missing from the inspector list, such as
            // objects loaded from Resources.
            if (instance == null)
            {
                return;
            }

            instance.gameObject.SetActive(false);
            instance.transform.SetParent(transform);
            instance.transform.localPosition = Vector3.zero;

            Stack<NetworkPoolObject> stack = null;
            if (this.pool.ContainsKey(instance.NetworkId))
            {
                stack = this.pool[instance.NetworkId];
            }
            else
            {
                Debug.LogWarningFormat("NetworkPool: stack for {0} isn't created. Check Awake!", instance.NetworkId);

                stack = new Stack<NetworkPoolObject>();
                pool.Add(instance.NetworkId, stack);
            }
            stack.Push(instance);
        }

        /// <summary>
        /// create instance of <paramref name="prefabId"/> at <paramref name="position"/> with <paramref name="rotation"/>
        /// </summary>
        /// <param name="prefabId"></param>
        /// <param name="position"></param>
        /// <param name="rotation"></param>
        /// <returns></returns>
        private GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
        {
            #region Taking object from pool
            GameObject go = null;
            // Reuse comes first. A new instance is created only when the id has no stack or an
            // empty one, and null is returned if no prefab is found either.
            if (pool.ContainsKey(prefabId))
            {
                var stack = pool[prefabId];
                //checking whether is a reserved object in the pool
                if (stack.Any())
                {
                    go = stack.Pop().gameObject;
                }
            }
            #endregion

            #region Creating a new object if there is no reserved in the pool
            if (go == null)
            {
                // if not, create new instance
                go = this.Create(prefabId);
            }
            #endregion

            #region Set object's parameters and enable it
            if (go != null)
            {
                // Detaches the object from the pool before placing it, so position and rotation
                // are world values.
                go.transform.parent = null;
                go.transform.position = position;
                go.transform.rotation = rotation;
                go.SetActive(true);
            }
            #endregion
            return go;
        }
        #endregion
    }
}
