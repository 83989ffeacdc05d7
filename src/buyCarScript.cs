/*
 * Steps through the cars array with wraparound in both directions, and spins the current car about
 * its own vertical axis.
 */
using UnityEngine;

public class buyCarScript : MonoBehaviour {

	public GameObject[] cars;
	int maxIndex;
	int actIndex;
	Vector3 rotationAxis;
	public float rotationSpeed = 1;
	float realSpeed;
	// Use this for initialization
	void Start () {
		maxIndex = cars.Length - 1;
		rotationAxis.x = 0;
		rotationAxis.y = 1;
		rotationAxis.z = 0;
	}

	public GameObject getNextCar(){
	    actIndex++;
		if(actIndex > maxIndex){
			actIndex = 0;
		}
		return cars[actIndex];
	}

	public GameObject getLastCar(){
		
		actIndex--;
		if(actIndex < 0){
			actIndex = maxIndex;
		}
		return cars[actIndex];
	}
	
	public GameObject getFirstCar(){
		actIndex = 0;
		return cars[actIndex];
	}

	// Update is called once per frame
	void Update () {
		float deltatime = Time.unscaledDeltaTime;
		// Unscaled time keeps the car spinning while timeScale is 0; rotationSpeed 1 gives 30
		// degrees per second.
		realSpeed = rotationSpeed * deltatime *30 ;
		cars[actIndex].transform.RotateAround(cars[actIndex].transform.position, rotationAxis, realSpeed);

	
	
	}
}
