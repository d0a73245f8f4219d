using UnityEngine;

namespace FurFight.Framework.Pools
{
    /// <summary>
    /// behavior linking the object to a specific pool
    /// </summary>
    public sealed class NetworkPoolObject : MonoBehaviour
    {
        [SerializeField]
        private string networkId = string.Empty;
        public string NetworkId
        {
            get
            {
                // An empty id falls back to the object's name, less the "(Clone)" that clones
                // add, so a clone files under its prefab's name.
                if (string.IsNullOrEmpty(this.networkId))
                {
                    networkId = name.Replace("(Clone)", string.Empty);
                }
                return networkId;
            }
        }
    }
}
