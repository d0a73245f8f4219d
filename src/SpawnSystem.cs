using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recycles the effect objects: 0 damage text, 1 ground explosion, 2 respawn light, 3 powerup
/// near cloud, 4 powerup pickup. An object is reused once it has deactivated itself.
/// </summary>
public static class SpawnSystem {
    private static readonly string[] prefabPaths = {
        "Effects/DamageText", "Effects/GroundExplosion", "Effects/RespawnLight", "Effects/PowerupNearCloud", "Effects/PowerupPickup"
    };

    private static readonly List<GameObject>[] pools = {
        new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>()
    };

    public static GameObject GetNextObject(int poolIndex, bool activate) {
        List<GameObject> pool = pools[poolIndex];
        pool.RemoveAll(o => o == null);

        GameObject next = pool.Find(o => !o.activeSelf);
        if (next == null) {
            next = Object.Instantiate(Resources.Load<GameObject>(prefabPaths[poolIndex]));
            next.SetActive(false);
            pool.Add(next);
        }

        if (activate) {
            next.SetActive(true);
        }

        return next;
    }

    public static GameObject GetNextObject(int poolIndex, Vector3 position, bool activate) {
        GameObject next = GetNextObject(poolIndex, false);
        next.transform.position = position;
        if (activate) {
            next.SetActive(true);
        }

        return next;
    }
}
