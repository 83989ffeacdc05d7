/*
 * Destroys its GameObject once timeToSelfDestroy seconds of scaled game time have passed, counting
 * the field itself down each frame.
 */
using UnityEngine;

public class selfdestroyAfterTime : MonoBehaviour
{

    public float timeToSelfDestroy = 10;

	private void Update ()
	{
        timeToSelfDestroy = timeToSelfDestroy - Time.deltaTime;
        if (timeToSelfDestroy < 0)
		{
			Destroy(this.gameObject);
		}
	}
}
