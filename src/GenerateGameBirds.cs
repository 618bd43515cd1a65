/*
 * Spawns random prefabs from hazards in timed waves, each one further ahead along z. After
 * startWait, each wave places hazardCount objects at a random x within ±spawnValues.x, with
 * spawnWait between spawns and waveWait between waves. Update clears loop once Global.isGameOver
 * is set, and the coroutine ends at its next while check.
 */
using UnityEngine;
using System.Collections;

public class GenerateGameBirds : MonoBehaviour 
{

	public GameObject[] hazards;
    public Vector3 spawnValues;
    public int hazardCount;
	public float spawnWait;
	public float startWait;
	public float waveWait;
	public float tileLenght = 500;

	bool loop = true;



	// Use this for initialization
	void Start () {
		loop = true;
		Global.isGameOver = false;
		StartCoroutine (SpawnWaves ());
 
    }
	
	// Update is called once per frame
	void Update () 
	{
		if (Global.isGameOver)
			loop = false;
       
    }

	IEnumerator SpawnWaves()
    {
		yield return new WaitForSeconds (startWait);

		if (!Global.isGameOver) 
		{
			while (loop) {
				for (int i = 0; i < hazardCount; i++) {
					// The z offset accumulates across every wave. For example, starting at 0 with
					// tileLenght 500, spawns land at 500, 1000, 1500 and so on.
					spawnValues.z += tileLenght;

					// The integer Random.Range excludes its maximum, so any index from 0 to
					// Length-1 can be picked.
					GameObject hazard = hazards [Random.Range (0, hazards.Length)];


					Vector3 spawnPosition = new Vector3 (Random.Range (-spawnValues.x, spawnValues.x), 
						spawnValues.y, spawnValues.z);
					

					Quaternion spawnRotation = Quaternion.identity;
					Instantiate (hazard, spawnPosition, spawnRotation);
					yield return new WaitForSeconds (spawnWait);
				}
				yield return new WaitForSeconds (waveWait);
			}
		}
    }
   

}
