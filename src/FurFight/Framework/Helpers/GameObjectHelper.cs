/*
 * Routes object creation and removal through the static objectsPool when one is assigned, and
 * otherwise through Unity's own Instantiate and Destroy.
 */
using FurFight.Framework.Pools;
using UnityEngine;
namespace FurFight.Framework.Helpers
{
	public sealed class GameObjectHelper  {
		/// <summary>
		/// Null by default; assigning a pool redirects every call below to it.
		/// </summary>
		public static IObjectsPool objectsPool = null;

		public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation){
			GameObject instance = null;
			if (objectsPool != null) {
				instance = objectsPool.Instantiate (prefab, position, rotation);
			} else {
				instance = GameObject.Instantiate (prefab, position, rotation);
			}
			return instance;
		}

		public static GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation){
			GameObject instance = null;
			if (objectsPool != null) {
				instance = objectsPool.Instantiate (prefabId, position, rotation);
			} else {
				// Without a pool, the id is used as a Resources path and the loaded prefab is
				// cloned.
				instance = GameObject.Instantiate ((GameObject)Resources.Load (prefabId, typeof(GameObject)), position, rotation);
			}
			return instance;
		}

		public static void Destroy(GameObject gameObject){
			if (objectsPool != null) {
				objectsPool.Destroy(gameObject);
			} else {
				GameObject.Destroy (gameObject);
			}
		}

	}
}
