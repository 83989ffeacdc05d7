/*
 * Destroys its GameObject after TTL seconds, or earlier once a camera has seen it and it has then
 * stayed out of view longer than outOfScreenDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeToLive : MonoBehaviour {

	public float TTL = 5.0f;
	public float outOfScreenDelay = 2.0f;

	private bool destStarted;

	private MeshRenderer mr;

	// Use this for initialization
	void Start () {
		StartCoroutine (delayed ());
		// Without a MeshRenderer only the TTL timer applies.
		mr = this.gameObject.GetComponent<MeshRenderer> ();
	}

	// Update is called once per frame
	void Update () {
		processVisability ();
	}

	bool wasInCam = false, wasInOut = false;
	float timeInvisible;


	/// <summary>
	/// The invisible time is reset whenever the object is visible. An object never seen is not
	/// removed by this path. Example: with TTL 5 and delay 2, an object seen at 1 second and gone
	/// at 1.5 seconds is destroyed at about 3.5 seconds.
	/// </summary>
	void processVisability() {
		if (mr != null) {
			if (mr.isVisible) {
				wasInCam = true;
				if (wasInOut) {
					wasInOut = false;
				}
				timeInvisible = 0.0f;
			} else {
				timeInvisible += Time.deltaTime;
				if (wasInCam) {
					wasInOut = true;
					if (timeInvisible > outOfScreenDelay) {
						Destroy(this.gameObject);
					}
				}
			}
		}
	}

	IEnumerator delayed() {
		yield return new WaitForSeconds (TTL);
		if (mr != null) {
			if (mr.isVisible) {
			}
		}
		Destroy (this.gameObject);
	}

	IEnumerator destOutOfCam() {
		yield return new WaitForSeconds (outOfScreenDelay);
		Destroy (this.gameObject);
	}
}
