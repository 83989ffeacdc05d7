/*
 * Spawns the boss prefab at this spawner's position and parents it under the garbage transform. It
 * sends the boss toward the fight position and hands the boss's health to the boss HP display if
 * one exists.
 */
using UnityEngine;

public class BossSpawner : MonoBehaviour {

	public static BossSpawner instance;
	public GameObject bossPrefab;
	GameObject boss;
	public GameObject bossFightPos;

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	public void spawnBoss(){
		boss = Instantiate (bossPrefab);
		boss.transform.position = transform.position;
		boss.transform.parent = GarbageTag.garbageTransform;
		EnemyMovement em = boss.GetComponent<EnemyMovement> ();
		if (em != null) {
			em.setTargetTransform (bossFightPos.transform);
		} else {
			Debug.LogError ("EnemyMovement em = boss.GetComponent<EnemyMovement> ();");
		}
		if (ShowBossHP.instance != null) {
			ShowBossHP.instance.setEnemyHealth (boss.GetComponent<EnemyHealth> ());
		}
	}
}
