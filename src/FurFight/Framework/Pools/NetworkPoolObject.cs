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
                // An empty id falls back to the object's name, which for clones includes
                // "(Clone)".
                if (string.IsNullOrEmpty(this.networkId))
                {
                    networkId = name;
                }
                return networkId;
            }
        }
    }
}
