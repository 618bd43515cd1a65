/*
 * Spawns random prefabs from hazards forever at the fixed spawnValues position. After startWait,
 * it runs waves of hazardCount spawns spaced spawnWait apart, with waveWait between waves, until
 * its GameObject is destroyed or deactivated.
 */
using UnityEngine;
using System.Collections;

public class menubirdgenerator : MonoBehaviour
{

    public GameObject[] hazards;
    public Vector3 spawnValues;
    public int hazardCount;
    public float spawnWait;
    public float startWait;
    public float waveWait;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(SpawnWaves());
    }

    IEnumerator SpawnWaves()
    {
        print("iscall");
        yield return new WaitForSeconds(startWait);
        while (true)
        {
            for (int i = 0; i < hazardCount; i++)
            {

                GameObject hazard = hazards[Random.Range(0, hazards.Length)];


                // Unlike the in-game spawner, the position never changes, so every object starts
                // at the same point.
                Vector3 spawnPosition = new Vector3(spawnValues.x, spawnValues.y, spawnValues.z);


                Quaternion spawnRotation = Quaternion.identity;
                Instantiate(hazard, spawnPosition, spawnRotation);
                yield return new WaitForSeconds(spawnWait);
            }
            yield return new WaitForSeconds(waveWait);
        }
    }
}
