/*
 * Mirrors the player car's driveEnable flag onto this object's engine AudioSource, optional
 * driving effect object and Animator, acting only when the flag changes. When driving starts with
 * lerpPitch on, FixedUpdate eases the pitch up from zero toward endPitch and snaps to it once it
 * passes 98 percent.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class SoundOnDriveEnabled : MonoBehaviour {


	public bool lerpPitch = true;
	public float endPitch = 1;
	public float lerpSpeed = 0.02f;
	AudioSource motorSound;
	carGameController cGC;
	bool oldstate;
	bool  state;
	float actual_pitch;
	public bool lerp;
	float targetValue;
	public GameObject drivingFx;
	public Animator anim;


	void Start (){
		
		motorSound = gameObject.GetComponent<AudioSource>();
		cGC = GameObject.FindGameObjectWithTag("Player").GetComponent<carGameController>();
	}
	
	
	
	
	// Update is called once per frame
	void Update () {

		state = cGC.driveEnable;
		if (state != oldstate) {
			motorSound.enabled = state;
			
			if (drivingFx != null) {
				drivingFx.SetActive (state);
			}
			if(anim != null){
				anim.enabled = state;
			}

			if(!lerpPitch && state){
				motorSound.pitch = endPitch;
			}else{
				motorSound.pitch = 0;
				actual_pitch = 0;
				// With endPitch 1 the ease stops above 0.98, because Lerp by itself only
				// approaches 1 and never reaches it.
				targetValue = 0.98f * endPitch;
				lerp = true;
			}
		}
		
		oldstate = state;
		
	}

	void FixedUpdate (){
		if (state) {
			if (lerp) {
				
				actual_pitch = Mathf.Lerp(actual_pitch,endPitch,lerpSpeed);
				motorSound.pitch = actual_pitch;
				if(actual_pitch > targetValue){
					lerp = false;
					motorSound.pitch = endPitch;
				}
			}
		}
	}
}
