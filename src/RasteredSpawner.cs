/*
 * Spawns enemy waves at fixed spawn points in a repeating loop. startSpawning restarts a single
 * coroutine that waits out an initial delay and waits until spawning is allowed. It then keeps
 * picking a random wave, creating each of its elements from the pool for its enemy type at a fixed
 * or randomly drawn free spawn point, and pausing between waves. In highscore mode, the kill count
 * narrows the wave pool through endlessWaveConfiguration, and the pause shrinks with the level
 * timer's highscore time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RasteredSpawner : MonoBehaviour {

	public enum EnemyType{normal, blocker, shooter}
	[System.Serializable]
	public class _endlessWaveConfiguration
	{
		public int score;
		public int waveStart;
		public int waveStop;
	}
	/// <summary>
	/// For a given kill count, the last entry whose score is reached sets the wave index range,
	/// waveStart inclusive and waveStop exclusive.
	/// </summary>
	public _endlessWaveConfiguration[] endlessWaveConfiguration;
	[System.Serializable]
	public class enemyWave
	{

		public enemySpawn[] waveElements;
		public float propability = 1f;
	}

	[System.Serializable]
	public class enemySpawn
	{
		public float timeAfterSpawn;
		public int SpawnPointID;
		public bool randomSpawnPoint;
		public EnemyType enemy;
	}

	public float timeBetweenWaves = 1f;
	
	public float HighScore_minTimeBetweenWaves = 0.1f;
	public float HighScore_startTimeBetweenWaves = 2f;
	[Tooltip("Tau ist die Zeitkonstante, an der ca. 63% des Endwertes erreicht sind.\nUm so höher, desto langsamer wird es schwerer.\nhttps://www.google.de/?gws_rd=ssl#q=y+%3D+0.1+%2B+2*e%5E((-x)%2F100)&*")]
	public float HighScore_TauTimeConstant = 100f;

	private float __cTimeBetweenWaves;


	private float calculateHiscoreSpawnDelay()
	{
		float HSTime = lt.__highscoreTime;
		// The delay decays from min + start toward min. With 0.1, 2 and a tau of 100, the delay is
		// 2.1 s at time 0, about 0.84 s at 100 and about 0.37 s at 200.
		__cTimeBetweenWaves = HighScore_minTimeBetweenWaves + (HighScore_startTimeBetweenWaves * Mathf.Exp(- HSTime / HighScore_TauTimeConstant) );
		return __cTimeBetweenWaves;
	}

	public LevelTimer lt;

	public float timeToSpawnDelay = 2f;

	public Transform[] spawnPoints;

	private enemyWave actWave;
	public enemyWave[] waves;

	public bool flyingOnly;

	public GameObject[] __blockerPool;
	public GameObject[] __normalPool;
	public GameObject[] __shooterPool;

	public Transform spawnParent;

	/// <summary>
	/// Without flyingOnly, spawning is always allowed; with it, spawning happens only in the
	/// flyingAround game state.
	/// </summary>
	private bool spawnEnabled()
	{
		if (flyingOnly == false) 
		{
			return true;
		}
		if (GameStateManager.instance.gameState == GameStateManager.gState.flyingAround) 
		{
			return true;
		}
		return false;
	}
		

	public void startSpawning()
	{
		// Stopping first keeps a single spawn loop running, so calling this again restarts the
		// sequence from its initial delay.
		StopAllCoroutines ();
		StartCoroutine (sequencedSpawn ());
			}



	IEnumerator sequencedSpawn()
	{
		if (GameTypeManager.mode == GameTypeManager.gameType.highscoreMode) {
			//wait some time
			timeBetweenWaves = calculateHiscoreSpawnDelay();
			// In highscore mode, the first pause is the start time, and the computed delay is used
			// only between later waves.
			yield return new WaitForSeconds (HighScore_startTimeBetweenWaves);
		} 
		else 
		{
			yield return new WaitForSeconds (timeBetweenWaves);
		}
		//WaitUntilGameOverOver
		while (!spawnEnabled()) 
		{
			yield return null;
		}
		// This extra delay runs once spawning is allowed, before the first wave.
		yield return new WaitForSeconds (timeToSpawnDelay);
		while (true) 
		{
			getNewRandomWave ();
			// Random spawn points are refilled for every wave, so random placements never repeat
			// within one wave.
			restoreList ();
			// While spawning is disallowed, the picked wave is dropped, but the loop still waits
			// timeBetweenWaves before trying again.
			if (spawnEnabled ()) 
			{
				foreach (enemySpawn es in actWave.waveElements) 
				{
					GameObject prefab = getRandomPoolElement (es.enemy);
					GameObject go = Instantiate (prefab);
					go.transform.parent = spawnParent;
					Vector3 position;
					if (!es.randomSpawnPoint) 
					{
						// SpawnPointID must be a valid index into spawnPoints.
						position = spawnPoints [es.SpawnPointID].transform.position;
					}
					else 
					{
						position = getFreeRandomPosition ();
					}
					go.transform.position = position;
					// Each element's wait runs after it is placed, so the last element's wait adds
					// to the pause before the next wave.
					yield return new WaitForSeconds (es.timeAfterSpawn);
				}
			}
			if (GameTypeManager.mode == GameTypeManager.gameType.highscoreMode) {
				timeBetweenWaves = calculateHiscoreSpawnDelay();
			} 
			yield return new WaitForSeconds (timeBetweenWaves);
		}
	}

	/// <summary>
	/// Gives the inclusive lower wave index for highscore mode, clamped to 0 through waves.Length.
	/// It is 0 when no configuration exists or no score threshold is reached.
	/// </summary>
	int getHSPoolMin()
	{
		int min = 0;
		if (endlessWaveConfiguration != null) {
			if (endlessWaveConfiguration.Length > 0) {
				int actScore = LevelKillCounter.getKillsEarned ();
				foreach (_endlessWaveConfiguration c in endlessWaveConfiguration) {
					if (actScore >= c.score) {
						min = c.waveStart;
					}
				}
				if (min < 0) {
					min = 0;
				}
				if (min > waves.Length) {
					min = waves.Length;
				}
			} 
			else 
			{
				return 0;
			}
		}
		else 
		{
			return 0;
		}
		return min;
	}

	/// <summary>
	/// Gives the exclusive upper wave index. It defaults to waves.Length and is otherwise the
	/// waveStop of the last reached entry, clamped the same way.
	/// </summary>
	int getHSPoolMax()
	{
		int max = waves.Length;
		if (endlessWaveConfiguration != null) {
			if (endlessWaveConfiguration.Length > 0) {
				int actScore = LevelKillCounter.getKillsEarned ();
				foreach (_endlessWaveConfiguration c in endlessWaveConfiguration) {
					if (actScore >= c.score) {
						max = c.waveStop;
					}
				}
				if (max < 0) {
					max = 0;
				}
				if (max > waves.Length) {
					max = waves.Length;
				}
			} 
			else 
			{
				return waves.Length;
			}
		}
		else 
		{
			return waves.Length;
		}
		return max;
	}

	void getNewRandomWave()
	{
		if (GameTypeManager.mode == GameTypeManager.gameType.highscoreMode) {
			//aus den gefundenen rausholen
			int waveIndex = Random.Range (getHSPoolMin (), getHSPoolMax ());

			// The integer Random.Range excludes its maximum. For example, configurations {0: 0–3}
			// and {50: 2–6} with 60 kills pick waves 2 to 5.
			actWave = waves [waveIndex];
			return;
		} 
		else 
		{
			// Outside highscore mode, every wave is equally likely.
			int waveIndex = Random.Range(0,waves.Length);
			actWave = waves[waveIndex];
		}
	}



	/// <summary>
	/// The chosen point is removed, so a wave can draw at most as many random points as spawnPoints
	/// holds.
	/// </summary>
	Vector3 getFreeRandomPosition()
	{
		Vector3 erg;
		int len = freeSpawnpoints.Count;
		int index = Random.Range (0, len);
		erg = freeSpawnpoints [index];
		freeSpawnpoints.RemoveAt (index);
		return erg;
	}

	private List<Vector3> freeSpawnpoints;

	/// <summary>
	/// Positions are copied now, so moving a spawn point during a wave does not change the points
	/// already listed.
	/// </summary>
	void restoreList()
	{
		if (freeSpawnpoints == null) 
		{
			freeSpawnpoints = new List<Vector3> ();
		}
		if (freeSpawnpoints.Count > 0) 
		{
			freeSpawnpoints.Clear ();
		}
		foreach (Transform t in spawnPoints) 
		{
			Vector3 v = new Vector3 (t.position.x, t.position.y, t.position.z);
			freeSpawnpoints.Add (v);
		}
	}

	/// <summary>
	/// Blocker and shooter pick from their own pools, and any other type falls through to the
	/// normal pool.
	/// </summary>
	GameObject getRandomPoolElement(EnemyType et)
	{
		int r;
		if (et == EnemyType.blocker) 
		{
			r = Random.Range (0, __blockerPool.Length);
			return __blockerPool [r];
		}
		if (et == EnemyType.shooter) 
		{
			r = Random.Range (0, __shooterPool.Length);
			return __shooterPool [r];
		}
			r = Random.Range (0, __normalPool.Length);
			return __normalPool [r];
	}
}
