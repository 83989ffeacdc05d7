/*
 * Sets off the player car's bomb for a roadside event. Sits on the player car beside PowerUpBomb:
 * startDelayedBomb waits delay seconds of game time, then places bombPrefab (a "Bomb"-tagged trigger,
 * like the bombs on the road) at the car, so PowerUpBomb picks it up and runs its blast.
 */
using UnityEngine;
using System.Collections;

public class ActionBomb : MonoBehaviour {

	public GameObject bombPrefab;

	public void startDelayedBomb(float delay)
	{
		StartCoroutine(delayedBomb(delay));
	}

	private IEnumerator delayedBomb(float delay)
	{
		yield return new WaitForSeconds(delay);
		Instantiate(bombPrefab, transform.position, Quaternion.identity);
	}
}
