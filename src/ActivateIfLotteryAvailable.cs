/*
 * Shows or hides one object by whether the lottery can be used, checking at Start and then every
 * two real-time seconds.
 */
using UnityEngine;
using System.Collections;

public class ActivateIfLotteryAvailable : MonoBehaviour {

	public int minimalKeys = 100;
	public GameObject goToActivate;

	public bool __available;

	// Use this for initialization
	void Start () {
		testForAvailable ();
		StartCoroutine (cycTest ());
	}

	IEnumerator cycTest(){
		while(true){
			yield return new WaitForSecondsRealtime(2);
			testForAvailable ();
		}
	}

	void testForAvailable(){
		// Reset first; any one of the three tests below is enough to show the object.
		__available = false;
		if(LotteryBank.getTickets()>0){
			__available = true;
		}
		if(LotteryBank.getRareTickets()>0){
			__available = true;
		}
		if(KeyBank.getKeys() >= minimalKeys){
			__available = true;
		}
		goToActivate.SetActive (__available);
	}
}
