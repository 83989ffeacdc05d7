/*
 * Keeps one persistenceManager by destroying the earlier instance's object when a new one wakes.
 */
using UnityEngine;

public class persistenceManager : MonoBehaviour {

	public static persistenceManager instance;

	// Use this for initialization
	void Awake () {
        if (instance != null) Destroy(instance.gameObject);
		instance=this;

	}


	void Start () {
		instance=this;
	}
}
