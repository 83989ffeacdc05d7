/*
 * Turns an AudioSource off while Time.timeScale is below deactivationLimit and back on above it.
 */
using UnityEngine;

public class TimeScaledAudio : MonoBehaviour {
	public AudioSource aSource;

	[Range(0.0f,1.0f)]
	public float deactivationLimit;

	// own state of source
	private bool activeState;

	void Start() {
		activeState = aSource.isActiveAndEnabled;
	}

	// Update is called once per frame
	void Update () {
		activeState = aSource.isActiveAndEnabled;
		// Both comparisons are strict, so a time scale exactly at the limit changes nothing. Play
		// is restarted only when the game state is not its enum default.
		if (Time.timeScale < deactivationLimit) {
			if (activeState) {
				aSource.enabled = false;
			}
		}
		if (Time.timeScale > deactivationLimit) {
			if (!activeState) {
				aSource.enabled = true;
				if (GameStateManager.instance.gameState != default(GameStateManager.gState)) {
					aSource.Play ();
				}
			}
		}
	}
}
