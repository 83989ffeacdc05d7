/*
 * Moves a shot along z at a fixed pace relative to the player and leaves its x and y as they are.
 */
using UnityEngine;

public class moveShot : MonoBehaviour {

	Transform player;

	Vector3 spawnPosition;
	Vector3 movedXYZ=Vector3.zero;

	Vector3 oldDirection=Vector3.zero;

	[Range(0,100)]
	public float playerRelativeSpeed=0.5f;

	Vector3 movedPosition;

	float stepDistance,movedZ;

	Vector3 deltaPosition;

	bool __enabled=true;

	public void enable(bool enable){
		__enabled = enable;
	}

	void Start () {

		if(PlayerMovement.instance!=null)
		{
			player=PlayerMovement.instance.gameObject.transform;
		}

		spawnPosition=transform.position;

	}

	void FixedUpdate ()
	{
		if(__enabled)
		{
			stepDistance=playerRelativeSpeed*Time.fixedDeltaTime;

			moveBullet(stepDistance);
		}

	}

	void moveBullet(float relPos)
	{

		movedPosition=transform.position;
		// movedZ holds the total travel, so the shot keeps that offset from the player's current
		// z. Speed 0.5 with a fixedDeltaTime of 0.02 adds 0.01 per step.
		movedZ+=relPos;

		movedPosition.z=player.position.z+movedZ;

		transform.position=movedPosition;
	}

}
