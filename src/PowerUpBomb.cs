/*
 * Runs a bomb pickup. Touching an object tagged "Bomb" starts timers, resets the blast radius and
 * runs one blast pass at once. Update then repeats the pass every few hundredths of a second until
 * the time to live runs out, while FixedUpdate grows the radius each physics step. Each pass finds
 * objects by tag and flings those inside the radius. It then untags them, so later passes skip
 * them and each object is hit only once. A separate, longer timer hides the effect object
 * afterwards.
 */
using UnityEngine;
using System;

public class PowerUpBomb : MonoBehaviour
{
	public float duration = 2.0f;
	public float fxDuration = 3.0f;
	private float ExecutionTimeDelta = 0.025f;
	/// <summary>
	/// Added to the radius once per physics step, not scaled by time. At 50 steps per second, the
	/// default of 1.5 grows the radius by 75 units a second.
	/// </summary>
	public float ausbreitungsGeschwindigkeit = 1.5f;
	public AudioClip soundOnBomb;
	public float startExplosionDistance = 10;

	public GameObject activateOnBomb = null;
	public Transform explosionPrefab;

	private Transform my_transform;
	
	private float nextTest;
	private float ttl;
	private float fx_ttl;

	public float __explosionDistance;

	private bool __isActive;
	private bool __fxIsActive;

	private honkToPlayer htp = null;
	public screenShake _screenShake;
	
	public bool trigger;
	
	void Start ()
	{

		my_transform= gameObject.transform;
	}

	void Update()
	{
		if (__isActive && ttl >= 0)
		{
			ttl -= Time.deltaTime;
			nextTest -= Time.deltaTime;
			
			// Rescans on this fixed interval rather than every frame. Because ttl and nextTest
			// count down together, the blast lasts duration seconds with about one pass per
			// interval.
			if (nextTest < 0)
			{
				nextTest = ExecutionTimeDelta;
				bomb();
			}
			if (ttl < 0)
			{
				__isActive = false;
			}
		}
		if (__fxIsActive && fx_ttl >= 0)
		{
			fx_ttl -= Time.deltaTime;
			
			if (fx_ttl < 0)
			{
				__fxIsActive = false;
				if (activateOnBomb != null)
				{
					activateOnBomb.SetActive(false);
				}
			}
		}
		
		// Runs one pass at the current radius without starting timers or effects.
		if (trigger)
		{
			bomb();
			trigger = false;
		}
	}

	public T[] CreateCombinedArrayFrom<T>(T[] first, T[] second) {
		T[] res = new T[first.Length + second.Length];
		System.Array.Copy(first, 0, res, 0, first.Length);
		System.Array.Copy(second, 0, res, first.Length, second.Length);
		return res;
	}
	
	private void bomb()
	{
		GameObject[] ObstaclesRemaining = GameObject.FindGameObjectsWithTag("Obstacle");
		GameObject[] EnemysRemaining = GameObject.FindGameObjectsWithTag("Enemy");
		
		GameObject[] ObstaclesAndEnemiObstacles
		= CreateCombinedArrayFrom(ObstaclesRemaining, EnemysRemaining);
		
		if (ObstaclesAndEnemiObstacles != null)
		{
			
			foreach (GameObject go in ObstaclesAndEnemiObstacles)
			{
				float distance = 0.0f;
				
				Vector3 P0 = go.gameObject.transform.position;
				Vector3 Center = transform.position;
				
				Vector3 Dif = P0 - Center;
				
				distance = Dif.magnitude; //distance is the distance between P0 and P1 while P1 is the center of the explosion.
				
				if(distance <=__explosionDistance )
				{
					if (explosionPrefab != null)
					{
						Instantiate(explosionPrefab, go.transform.position, go.transform.rotation);
					}

					moveScriptXYZ move = go.GetComponent<moveScriptXYZ>();
					if (move != null)
					{
						move.enabled = false;
					}

					Rigidbody body = go.GetComponent<Rigidbody>();
					body.constraints = RigidbodyConstraints.None;
					Vector3 velocity = body.velocity;
					// The flat direction is scaled by 20 to 30 and the upward part is replaced.
					// For example, an object 3 units to the right gets (20..30, 10..15, 0).
					Dif.Normalize();
					velocity = Dif;
					velocity.y = UnityEngine.Random.Range(10.0f, 15.0f) ;
					velocity.z *= UnityEngine.Random.Range(20.0f, 30.0f) ;
					velocity.x *= UnityEngine.Random.Range(20.0f, 30.0f) ;
					body.velocity = velocity;
					
					// With integer arguments this gives whole values from 0 to 359.
					float x = UnityEngine.Random.Range (0, 360);
					float y = UnityEngine.Random.Range (0, 360);
					float z = UnityEngine.Random.Range (0, 360);
					
					body.angularVelocity = new Vector3(x,y,z);
					
					
					dismount_traffic dt = go.GetComponent<dismount_traffic>();
					if (dt != null)
					{
						dt.dismount();
					}
					
					// for getting coins and other hittable objects after crash, change tag to prevent later collision for visual coin restore
					go.tag = "Untagged";
				}
			}
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Bomb")
		{
			// A second pickup during a blast restarts both timers and shrinks the radius back to
			// its start.
			ttl = duration;
			fx_ttl = fxDuration;
			__explosionDistance = startExplosionDistance;

			if (activateOnBomb != null)
			{
				activateOnBomb.SetActive(true);
			}

			__isActive = true;
			__fxIsActive = true;
			// Runs a pass right away so nearby objects react on the pickup frame.
			bomb();
			Destroy(collider.gameObject);

			if (soundOnBomb != null)
			{
				AudioSource.PlayClipAtPoint(soundOnBomb, my_transform.position);
			}

			if (_screenShake != null)
			{
				_screenShake.camShake (1f, 1f);
			}
		}
	}
	
	void FixedUpdate()
	{
		if (__isActive)
		{
			__explosionDistance += ausbreitungsGeschwindigkeit;
		}
	}
}
