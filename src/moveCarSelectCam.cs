/*
 * Pans the showroom camera along x to the car returned by buyCarScript. Start, toLeftCar and
 * toRightCar set the target x, and Update eases the camera toward it.
 */
using UnityEngine;

public class moveCarSelectCam : MonoBehaviour {


    public Camera CarSelectCam;
    public buyCarScript bCS;

    private Vector3 newPos;
    private Vector3 actPos;
    private GameObject car;


    void Update()
    {
        // Closes 10% of the remaining gap each frame, so pan speed depends on frame rate; actPos
        // starts at the origin.
        actPos = Vector3.Lerp(actPos, newPos, 0.1f);
        CarSelectCam.transform.position = actPos;
    }

    public void toLeftCar()
    {
		
        car = bCS.getLastCar();

        float carpos = car.transform.position.x;

        newPos = CarSelectCam.transform.position;
        newPos.x = carpos;
    }

    public void toRightCar()
    {
        car = bCS.getNextCar();

        float carpos = car.transform.position.x;

        newPos = CarSelectCam.transform.position;
        newPos.x = carpos;
    }
	
	void Start () {
        car = bCS.getFirstCar();

        float carpos = car.transform.position.x;

        newPos = CarSelectCam.transform.position;
        newPos.x = carpos;
	}

}
