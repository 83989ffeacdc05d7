/*
 * A car body's stats, set on each car prefab: carBodyManager copies them into its pool entries and
 * hands them on to carGameController, PowerUpBoost, CarController and the WheelEffects.
 */
using UnityEngine;

public class CarConfig : MonoBehaviour {

	public float maxSpeed = 75;
	public float maxBoostSpeed = 200;
	public bool hasSkidTrail = true;
}
