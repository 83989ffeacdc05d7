/*
 * Each frame sizes the attached Scrollbar to the player's shield over its maximum, with the handle
 * pinned at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowPlayerShield : MonoBehaviour {

	PlayerHealth ph;
	Scrollbar scroll;
	
	void Start () 
	{
		ph= PlayerHealth.instance;
		scroll = gameObject.GetComponent<Scrollbar>();
	}
	
	void Update () 
	{
		scroll.value = 0;
		scroll.size = (float)(ph.shield /ph.maxShield);
	}
}
