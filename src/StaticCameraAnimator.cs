/*
 * Keeps the most recently awakened instance in a static field so other code can set the animator's
 * Blend parameter. Calls are ignored while anim is unassigned.
 */
using UnityEngine;

public class StaticCameraAnimator : MonoBehaviour {
	public static StaticCameraAnimator instance;

	// Use this for initialization
	void Awake () {
		instance = this;
	}

	public Animator anim;

	public void setAnimatorBlendTree(float val) {
		if (anim != null) {
			anim.SetFloat ("Blend", val);
		}
	}
}
