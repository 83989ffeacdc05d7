/*
 * The Escape key or a direct call turns one object off and another on, then pauses through the
 * optional pause script.
 */
using UnityEngine;

public class BackDeActivate : MonoBehaviour {

	public GameObject deactivateGO;
	public GameObject activateGO;

	public PauseScript ps;

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			deactivate();
		}
	}

	public void deactivate(){
		deactivateGO.SetActive (false);
		activateGO.SetActive (true);
		if (ps != null) {
			ps.Pause ();
		}
	}
}
