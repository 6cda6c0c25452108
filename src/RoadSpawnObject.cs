/*
 * Spawns the prefab at this position after random delays between the two limits, each copy turned
 * 0 or 180 degrees at random. Start first seeds two copies further along x.
 */
using UnityEngine;

public class RoadSpawnObject : MonoBehaviour
{
	public GameObject prefab;
	public float minSpawnDelay;
	public float maxSpawnDelay;
	private float timer;
	
	private void Start()
	{
		Vector3 startPos = transform.position;
		
		for(int i = 0; i < 2; i++){
			// Integer Range excludes its max, so each seed copy sits 100 to 199 units past the
			// previous one.
			startPos.x += Random.Range(100, 200);
			if(Random.Range(-1f, 1f) > 0){ Instantiate(prefab, startPos, Quaternion.Euler(0, 0, 0)); }
			else{ Instantiate(prefab, startPos, Quaternion.Euler(0, 180, 0)); }
		}
	}
	
	private void Update()
	{
		// Timer starts at zero, so the first frame spawns at once and draws the next delay.
		if(timer <= 0){
			timer = Random.Range(minSpawnDelay, maxSpawnDelay);
			
			Vector3 pos = transform.position;
			if(Random.Range(-1f, 1f) > 0){ Instantiate(prefab, pos, Quaternion.Euler(0, 0, 0)); }
			else{ Instantiate(prefab, pos, Quaternion.Euler(0, 180, 0)); }
		}
		if(timer >= 0){
			timer -= Time.deltaTime;
		}
	}
}
