/*
 * When a collider enters this trigger, fires the camera animator trigger of every entry whose tag
 * matches the collider's tag; if several entries match, all of them fire.
 */
using UnityEngine;
using System;

public class TriggerAnimation : MonoBehaviour {
	
	[Serializable]
	public class triggers{
		public string TagText;
		public string TriggerText;
		
	}
	public Animator CameraAnimator;
	public triggers[] triggerSets;




	void OnTriggerEnter (Collider collider){
		if(triggerSets != null){
		foreach(triggers t in triggerSets){
		if (collider.gameObject.tag == t.TagText) {
			if(CameraAnimator != null){
			CameraAnimator.SetTrigger(t.TriggerText);
			}
		}
		}
		}

	}
	

	
}
