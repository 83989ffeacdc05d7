/*
 * Moves a helper enemy with the boss found through BossTag, and kills it through EnemyHealth once
 * no boss exists. FixedUpdate places it at the boss position plus an offset read from three curves
 * at its time alive. When orbiting is on, LateUpdate places it on a circle in the XY plane of
 * radius rotateDistance around BossTag.getCenter, adding rotationOffset and the same curve offset.
 * This later write wins for that frame.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyHealth))]
public class EnemyBossHelper : MonoBehaviour
{
	
	EnemyHealth eh;
	
	public AnimationCurve helperXMovement;
	public AnimationCurve helperYMovement;
	public AnimationCurve helperZMovement;
	public float timeAlive = 0;
	Vector3 animOffset;
	float rotationPosition;
	public bool animateHelper = true;
	
	// Use this for initialization
	void Start ()
	{
		boss = BossTag.instance;
		eh = gameObject.GetComponent<EnemyHealth> ();
		if (rotateAroundBoss)
		{
			setDistance (rotateDistance);
		}
		startRotation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if (BossTag.instance == null)
		{
			eh.kill ();
		}
		
	}

    void FixedUpdate()
    {
		timeAlive += Time.fixedDeltaTime;
        if (animateHelper && BossTag.instance != null)
		{
			animOffset.x = helperXMovement.Evaluate (timeAlive);
			animOffset.y = helperYMovement.Evaluate (timeAlive);
			animOffset.z = helperZMovement.Evaluate (timeAlive);
			transform.position = boss.transform.position + animOffset;
		}
    }

	float angle = 0;
	public bool rotateAroundBoss = true;
	[Range (0.1f, 100)]
	public float rotateDistance = 10;
	[Range (0, 360)]
	public float rotateSpeed = 10;

	BossTag boss;

	void Orbit ()
	{
		if (BossTag.instance != null)
		{
			
			angle += rotateSpeed * Time.deltaTime;
			
			if (angle > 360)
			{
				angle -= 360;
			}
			// The angle wraps to stay within 0 to 360. At 90 degrees the orbit point lies
			// rotateDistance straight up from the center.
			rotationPos.x = Mathf.Cos (Mathf.Deg2Rad * angle);
			rotationPos.y = Mathf.Sin (Mathf.Deg2Rad * angle);
			rotationPos.Normalize ();
			rotationPos *= rotateDistance;
			transform.position = BossTag.getCenter () + rotationPos + rotationOffset + animOffset;
		}
	}


	public Vector3 rotationOffset = Vector3.zero;
	Vector3 rotationPos = Vector3.zero;

	Quaternion startRotation = Quaternion.identity;


	public Vector3 RotatePointAroundPivot (Vector3 point, Vector3 pivot, Vector3 angles)
	{
		return Quaternion.Euler (angles) * (point - pivot) + pivot;
	}
	#region Rotation around boss

	void LateUpdate ()
	{
		if (rotateAroundBoss)
		{
			Orbit ();
		}
	}

	/// <summary>
	/// Moves the helper along its line to the boss so that it sits rotateDistance away. At 20 units
	/// out with a distance of 10, dist is 2 and the vector is halved.
	/// </summary>
	void setDistance (float distance)
	{
		if (BossTag.instance != null)
		{
			Vector3 vPos = this.transform.position - boss.gameObject.transform.position;
			float dist = vPos.magnitude / rotateDistance;
			vPos = vPos / dist;
			this.transform.position = boss.gameObject.transform.position + vPos;
		}
	}


	#endregion
	
}
