/*
 * Turns the player's travel along z (or x) into a score shown as text, and adds bonus distance
 * points while close-distance combos are active. Each activateMultiplier call starts a coroutine
 * that samples every 0.1 s and adds extra points for the distance covered since its last sample,
 * until the shared deadline passes. Update adds the base distance, bonus and house points
 * together, and sets the combo slider from the time left.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TransformXtoText : MonoBehaviour {

	public Transform playerPosition;
	public float PointsScaleFaktor = 0.1f;
	public Text textDisplay;
	public bool onlyIntegerValue = true;
	public bool countingEnabled = true;

	float f_x;
	public int i_x;
	int old_i_x;

	public float housePoints;
	public float carDistancePoints;
	public bool inZDirection = true;


	public float closeDistanceMultiplier = 2.0f;
	public float closeDistanceDuration = 3.0f;


	float startX;

	//combatText für Multiplikator
	public CrateCombatText cct;

	//targettime für Multiplikator
	public static float __targetTime;

	/// <summary>
	/// Static, so all instances share the count of running bonus coroutines. The count sets the
	/// displayed multiplier and decides when the combo UI shows or hides.
	/// </summary>
	static int activeMultipliers;

	public Text comboTextDisplay;

	public Slider comboTimeSlider;

	public Animator comboTimeAnimator;

	float __comboTimeLeft;

	void Start() {
		if (inZDirection == false) {
			startX = playerPosition.position.x;
		} else {
			startX = playerPosition.position.z;
		}

		carDistancePoints = 0;
		activeMultipliers = 0;

	}

	public void activateMultiplier() {
		if (cct != null) {
			
			// Displayed factor: with closeDistanceMultiplier 2 it reads 3 for the first combo and
			// 5 for a second. This matches the base rate plus 2 for each running coroutine, since
			// each coroutine adds 2 × 0.1 × distance.
			float multiplier = (activeMultipliers + 1) * closeDistanceMultiplier + 1;

			if(activeMultipliers == 0 && comboTimeAnimator != null){
				comboTimeAnimator.SetTrigger("show");
			}
			
			cct.create("*"+(multiplier).ToString(), false);
			
			if(comboTextDisplay != null){
				comboTextDisplay.text = (multiplier).ToString();
			}
		}
		
		StartCoroutine(startAsyncMultiplier());
	}

	IEnumerator startAsyncMultiplier(){
		float now = Time.realtimeSinceStartup;
		// Every new combo moves the shared deadline, so all coroutines still running keep going
		// until the latest one expires.
		__targetTime = now + closeDistanceDuration;
		float startDistance;
		if (inZDirection == false) {
			startDistance = playerPosition.position.x;
		} else {
			startDistance  = playerPosition.position.z;
		}
		float deltaDistance = 0;
		float deltaPoints = 0;
		float generatedPoints = 0;

		activeMultipliers++;

		while (now < __targetTime) {
			now = Time.realtimeSinceStartup;
			if (inZDirection == false) {
				deltaDistance = playerPosition.position.x - startDistance;
				deltaPoints = closeDistanceMultiplier * PointsScaleFaktor * deltaDistance;
				startDistance = playerPosition.position.x;
			} else {
				deltaDistance = playerPosition.position.z - startDistance;
				deltaPoints = closeDistanceMultiplier * PointsScaleFaktor * deltaDistance;
				startDistance = playerPosition.position.z;
			}
			carDistancePoints += deltaPoints;
			generatedPoints += deltaPoints;
			yield return new WaitForSeconds (0.1f);
		}
		activeMultipliers--;
		if (activeMultipliers < 0) {
			activeMultipliers = 0;
		}

		if(activeMultipliers == 0 && comboTimeAnimator != null){
			comboTimeAnimator.SetTrigger("hide");
		}
	}

	void Update () {
		float time = Time.realtimeSinceStartup;
		float timeRatio = 0;
		
		if (countingEnabled == true) {
			if (inZDirection == false) {
				f_x = (playerPosition.position.x - startX) * PointsScaleFaktor;
			} else {
				f_x = (playerPosition.position.z - startX) * PointsScaleFaktor;
			}

		}

		// The base term is recomputed from the start position each frame, so bonus and house
		// points have to be held apart and added here.
		i_x = (int)(f_x + carDistancePoints + housePoints);

		if (onlyIntegerValue == true) {
				textDisplay.text = i_x.ToString();
		} else {
			textDisplay.text = f_x.ToString();
		}
			if (activeMultipliers == 0) {
				if(comboTextDisplay != null){
					comboTextDisplay.text = "1";
				}
		  		if(comboTimeSlider != null){
					comboTimeSlider.value = 0;
		  		}
			} else {
		if(comboTimeSlider != null){
					__comboTimeLeft = __targetTime - time;
					// For example, 1.5 s left of a 3 s combo sets the slider to 0.5.
					timeRatio = __comboTimeLeft / closeDistanceDuration;
					comboTimeSlider.value = timeRatio;
				}
			}

		old_i_x = i_x;
	}
}
