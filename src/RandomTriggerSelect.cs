/*
 * Sets one animator trigger chosen uniformly at random from triggers.
 */
using UnityEngine;

public class RandomTriggerSelect : MonoBehaviour {

	public Animator anim;
	public string[] triggers;

	public void trigger() {
		int index = Random.Range (0, triggers.Length);
		anim.SetTrigger (triggers [index]);
	}
}
