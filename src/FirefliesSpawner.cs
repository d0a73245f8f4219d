/*
 * Spawns firefly objects under this object without end, waiting a random 1.6 to 5 seconds between
 * them and placing each near a randomly chosen spawn point.
 */
using System.Collections;
using UnityEngine;

public class FirefliesSpawner : MonoBehaviour
{
    public GameObject Firefly;
    public Transform[] SpawnPoints;
    private float _minSpawnWait = 1.6f;
    private float _maxSpawnWait = 5f;

    void Start()
    {
        StartCoroutine("SpawnAfterTime");
    }


    IEnumerator SpawnAfterTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(_minSpawnWait, _maxSpawnWait));
            // The integer range excludes 3, so only SpawnPoints 0 to 2 are used, and at least
            // three must be set.
            int spawnNumber = Random.Range(0, 3);

            Vector3 spawnPos = SpawnPoints[spawnNumber].transform.localPosition;
            spawnPos.x += Random.Range(-170, 170);
            // Integer offsets run from -170 to 169 on each axis around the spawn point's local
            // position.
            spawnPos.y += Random.Range(-170, 170);

            GameObject firefly = Instantiate(Firefly, new Vector3(0, 0, 0), Quaternion.identity);
            firefly.transform.SetParent(transform);
            firefly.transform.localPosition = spawnPos;
        }
    }
}
