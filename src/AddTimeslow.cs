/*
 * Hands the duration and factor held in factors to ps.setTimeSlow on each call.
 */
using UnityEngine;

public class AddTimeslow : MonoBehaviour {

	public PauseScript.timeSlowFactor factors;
	public PauseScript ps;

	public void addTimeslowToPauseScript() {
		ps.setTimeSlow (factors.duration, factors.factor);	
	}


}
