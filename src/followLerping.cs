/*
 * Each physics step, eases this object toward a target on y and z while copying x exactly.
 */
using UnityEngine;

public class followLerping : MonoBehaviour 
{
	public Transform targetPosition;
	Vector3 tmpPosition;
	[Range(0.01f,0.99f)]
	public float lerpFollowing = 0.05f;

	// Use this for initialization
	void Awake () 
	{
		tmpPosition = this.transform.position;
	}

	void FixedUpdate()
	{
		move ();
	}

	public void move()
	{
		// At 0.05, each step closes 5% of the remaining gap on y and z; x is then overwritten.
		tmpPosition = Vector3.Lerp(tmpPosition, targetPosition.position, lerpFollowing);
		tmpPosition.x = targetPosition.position.x;
		this.transform.position = tmpPosition;
	}
}
