/*
 * Only stores a public executed flag; this class never reads or changes it.
 */
using UnityEngine;

public class isExecuted : MonoBehaviour {

	public bool executed;
}
