/*
 * Holds the player car frozen with the camera pulled back until startGame runs. It then releases
 * the car and, after timeToLerp seconds, eases the camera offset back to zero.
 */
using UnityStandardAssets.Cameras;
using UnityEngine.UI;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class UIPressBottonToStart : MonoBehaviour {
    public bool driveEnable;
	carGameController cGC;
	public AutoCamRoadRush acrr;
	public float CameraDistanceBevoreStart = -10.0f;
	public float startLerp = 0.05f;
	float actualCameraDistance;
	float originalDistance;
	float timeDownCounter;
	public float timeToLerp = 3;
	bool startDone;
	public GameObject startFxGameobject;
	Rigidbody playerRigid;

	void Start (){
		cGC = GameObject.FindGameObjectWithTag("Player").GetComponent<carGameController>();
		originalDistance = 0;
		acrr.m_distanceOffset = CameraDistanceBevoreStart;
		actualCameraDistance = CameraDistanceBevoreStart;
        if (driveEnable)
        {
            cGC.driveEnable = true;
        }
        else
        {
            cGC.driveEnable = false;
        }

		playerRigid = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>();
		// Kinematic keeps physics from moving the car before the player presses start.
		playerRigid.isKinematic = true;

	}

	public void startGame(){
		playerRigid.isKinematic = false;
		cGC.driveEnable = true;
		startDone = true;
		timeDownCounter = timeToLerp;
		if(startFxGameobject != null){
			startFxGameobject.SetActive(true);
		}
	}

	public void FixedUpdate(){
		if (startDone) {
			if(startFxGameobject != null){
				// The start effect is switched off on the first physics step after startGame, so
				// it is only a brief pulse.
				startFxGameobject.SetActive(false);
			}
					if (timeDownCounter > 0) {
							timeDownCounter -= Time.deltaTime;
					} else {
							// Each step closes a startLerp fraction of the gap: from -10 with 0.05
							// the offset goes to -9.5, then about -9.03, and it snaps to 0 once it
							// is past -0.1.
							actualCameraDistance = Mathf.Lerp (actualCameraDistance, originalDistance, startLerp);
							if (actualCameraDistance > -0.1f) {
									actualCameraDistance = 0;
									startDone = false;
							}
					}
			acrr.m_distanceOffset = actualCameraDistance;
		}
	}
}
