using UnityEngine;

public class UnpauseOnStart : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Time.timeScale = 1.0f;
	}
}
