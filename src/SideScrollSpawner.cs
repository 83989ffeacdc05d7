/*
 * Spawns a random prefab from spawnElements at a random point in the box between spawnMin and
 * spawnMax, parented under spawnParent, repeating endlessly at random intervals after startDelay.
 * The loop begins in Start unless externally controlled, in which case startSpawning begins it.
 * Each tick spawns only if the game type matches the mode dependency and, with flyingOnly, the
 * game state is flyingAround.
 */
using UnityEngine;
using System.Collections;

public class SideScrollSpawner : MonoBehaviour {

	public bool flyingOnly;
	
	public float startDelay=10;
	public float minRandomTime= 1; 
	public float maxRandomTime= 5;
	
	public GameObject spawnMin;
	public GameObject spawnMax;
	public Transform spawnParent;
	public GameObject[] spawnElements;

	public bool __externallyControlled;
	
	public enum gameTypDependency {allModes, normalModeOnly, highscoreModeOnly};
	public gameTypDependency spawnModeDependency;
	
	void Start () 
	{
		if(!__externallyControlled)
			StartCoroutine( randomSpawn() );
	}
	
	public void startSpawning()
	{
		// Stopping first keeps repeated calls from running several loops at once; it also stops
		// any other coroutine on this component.
		StopAllCoroutines();
		StartCoroutine( randomSpawn() );
	}
	
	IEnumerator randomSpawn ()
	{
		yield return new WaitForSeconds(startDelay);
		
		while (true)
		{
			spawn();
			
			float delay = Random.Range(minRandomTime, maxRandomTime);
			yield return new WaitForSeconds (delay);
		}
	}
	
	bool spawnEnabled()
	{
		if(flyingOnly == false) return true;
		
		if(GameStateManager.instance.gameState== GameStateManager.gState.flyingAround)
		{
			return true;
		}
		
		return false;
	}
	
	void spawn()
	{
		bool rightMode=false;
		
		if(spawnModeDependency == gameTypDependency.allModes)
		{
			rightMode= true;
		}
		else
		{
			if(spawnModeDependency== gameTypDependency.highscoreModeOnly && GameTypeManager.mode == GameTypeManager.gameType.highscoreMode)
			{
				rightMode= true;
			}	
			if(spawnModeDependency== gameTypDependency.normalModeOnly && GameTypeManager.mode == GameTypeManager.gameType.normal)
			{
				rightMode= true;
			}			
		}
		
		if(spawnEnabled() && rightMode)
		{
			// The int overload of Random.Range excludes the upper bound, so any index from 0 to
			// Length-1 can be picked.
			int rnd = Random.Range(0,spawnElements.Length);
		
			GameObject newElement = Instantiate(spawnElements[rnd]);
			
			newElement.transform.parent = spawnParent;
			
			Vector3 rndVector = randomVector(spawnMin.transform.position, spawnMax.transform.position);
			
			newElement.transform.position = rndVector;
		}
	}

	Vector3 randomVector(Vector3 min, Vector3 max)
	{
		Vector3 rnd;
		rnd.x = Random.Range(min.x, max.x);
		rnd.y = Random.Range(min.y, max.y);
		rnd.z = Random.Range(min.z, max.z);
		
		return rnd;
	}
}
