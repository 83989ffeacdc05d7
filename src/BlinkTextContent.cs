/*
 * Blinks a Text by swapping its original string with empty text every BlinkDuration real-time
 * seconds while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class BlinkTextContent : MonoBehaviour {

	public float BlinkDuration = 0.4f;

	string s;
	Text t;
	// Use this for initialization
	void Start () {
		t = gameObject.GetComponent<Text> ();
		s = t.text;
	}

	void OnEnable(){
		StartCoroutine (blinkLoop ());
	}

	void OnDisable(){
		StopAllCoroutines ();
	}

	IEnumerator blinkLoop(){
		while(true){
			// OnEnable runs before Start on first activation, so t can still be null here.
			if (t != null) {
				t.text = s;
			}
			yield return new WaitForSecondsRealtime (BlinkDuration);
			if (t != null) {
				t.text = string.Empty;
			}
			yield return new WaitForSecondsRealtime (BlinkDuration);
		}
	}
}
