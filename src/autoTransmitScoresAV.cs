/*
 * Forwards achievement and score submission requests to the leaderboard component, but only while
 * this component is enabled; OnEnable and OnDisable keep the flag in step.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.UI;

public class autoTransmitScoresAV : MonoBehaviour {
	bool enabledByScriptEnable;
	public GoogleLeaderboard GL;

	// Use this for initialization
	void Start () {
		enabledByScriptEnable = true;
	}
	
	public void computeAchievements () {
        if(enabledByScriptEnable){
		        GL.std_call_computeAchievements();
       }
	}
	
	public void transmitScores () {
	  if(enabledByScriptEnable){
			GL.std_call_transmitScore();
		}
	}

	public void OnDisable (){
		enabledByScriptEnable = false;
	}
	
	public void OnEnable (){
		enabledByScriptEnable = true;
	}

}
