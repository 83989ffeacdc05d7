/*
 * Exposes the current boss's reference point through a static call and returns the origin when no
 * boss is registered.
 */
using UnityEngine;

public class BossTag : MonoBehaviour {
	public static BossTag instance;
	public Transform pseudoCenter;

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	public static Vector3 getCenter(){
		if (instance != null) {
			return instance.pseudoCenter.position;
		}
		return Vector3.zero;
	}
}
