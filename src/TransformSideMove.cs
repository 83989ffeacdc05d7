/*
 * Each frame maps value in [-1, 1] through animation curves to a sideways local x position and a
 * local Euler rotation scaled per axis by RotationScale. The starting local y and z are kept.
 */
using UnityEngine;

public class TransformSideMove : MonoBehaviour {
	public AnimationCurve sidemove;
	public AnimationCurve rotationX;
	public AnimationCurve rotationY;
	public AnimationCurve rotationZ;
	[Range(-1.0f, 1.0f)]
	public float value = 0.0f;
	public float curveScale = 20.0f;

	private Vector3 basePosition;
	private Vector3 newPosition;
	private Vector3 rotation;
	public Vector3 RotationScale;

	private float sideValue;

	// Use this for initialization
	void Start () {
		// Captured once, so y or z changes made elsewhere are overwritten every frame.
		basePosition = this.gameObject.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		newPosition = basePosition;
		// With curveScale 20 and a curve that returns 0.5 at value, x becomes 10.
		sideValue = curveScale * sidemove.Evaluate (value);

		rotation.x = rotationX.Evaluate(value) * RotationScale.x;
		rotation.y = rotationY.Evaluate(value) * RotationScale.y;
		rotation.z = rotationZ.Evaluate(value) * RotationScale.z;

		// x is replaced rather than added to basePosition.x.
		newPosition.x = sideValue;

		transform.localPosition = newPosition;
		transform.localRotation = Quaternion.Euler(rotation);
	}
}
