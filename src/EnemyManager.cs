/*
 * Spawns the enemy prefab at a random spawn point, first after spawnTime seconds and then every
 * spawnTime seconds.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {
    public float spawnTime = 7f;
    public Transform[] spawnPoints;
    public GameObject enemy;
    private float timeCount;

    void Start(){
        InvokeRepeating("Spawn", spawnTime, spawnTime);
    }

    void Update()
    {
        if (Mathf.Round(timeCount) % 60 == 0)
        {
            spawnTime -= 1;
        }
        timeCount += Time.deltaTime;
    }

    void Spawn(){
        // The int overload of Random.Range excludes its upper bound, so the index stays within
        // 0..Length-1.
        int spawnPointIndex = Random.Range(0, spawnPoints.Length);
        Instantiate(enemy, spawnPoints[spawnPointIndex].position, spawnPoints[spawnPointIndex].rotation);
    }
}
