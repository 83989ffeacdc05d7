/*
 * Slides the object toward negative world x on every physics step.
 */
using UnityEngine;

public class MoveEnemyShot : MonoBehaviour
{
	public float speed = 10f;

	private float tmpDist;

	private Vector3 movedPosition;

	private void FixedUpdate()
	{
		// Example: speed 10 with a 0.02 s step moves 0.2 units.
		tmpDist = speed * Time.fixedDeltaTime;
		moveBullet(tmpDist);
	}

	private void moveBullet(float relPos)
	{
		movedPosition = transform.position;
		movedPosition.x -= relPos;
		transform.position = movedPosition;
	}
}
