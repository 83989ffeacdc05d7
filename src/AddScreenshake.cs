/*
 * Passes the stored duration and strength to ss.camShake whenever addShake is called.
 */
using UnityEngine;

public class AddScreenshake : MonoBehaviour {

	public screenShake ss;
	public float strength;
	public float duration;

	public void addShake() {
		ss.camShake (duration, strength);	
	}
}
