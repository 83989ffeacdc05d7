/*
 * Holds one inspector flag, doNotCrash, for other components to read.
 */
using UnityEngine;

public class dontCrash : MonoBehaviour {

	public bool doNotCrash;
}
