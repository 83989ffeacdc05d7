/*
 * Handles the car while airborne. Above heightActivation it freezes the sideways axis and forces
 * the flight rotation; below heightDeactivation it frees the rigidbody again, and the gap between
 * the two heights keeps the state from flickering. On takeoff it starts a jump boost and records
 * the car's recent mean speed. That speed is then imposed as forward velocity whenever the car is
 * above maxHeight.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;


public class holdInAirLane : MonoBehaviour {

	// Use this for initialization
	
	public bool grounded = true;
	private bool old_grounded = true;
	
	private Rigidbody m_rigid;
	
	private PowerUpBoost boost;
	public float boostTimeInAir = 15f;
	public carGameController cGC;
	
	public Vector3 inAirRotation;
	private Vector3 __actualRotation;
	
	public float maxHeight = 10f;
	
	public float downVelocityOnMax = 0.5f;
	
	public float heightActivation = 1f;
	
	public float heightDeactivation = 0.3f;
	
	private Vector3 oldPosition;
	
	public bool falling;

	public float dynamicRotationHeight = 1.75f;
	
	public float __JumpXvelocity;
	public CarController cC;
	
	public bool inZDirection = true;
	
	void Start () 
	{
		m_rigid = GetComponent<Rigidbody>();
		boost = GetComponent<PowerUpBoost>();
		__actualRotation = inAirRotation;
	}
	
	void FixedUpdate () 
	{       
		if(transform.position.y < heightDeactivation)
		{
			grounded = true;
			m_rigid.constraints = RigidbodyConstraints.None;
		}

		if(transform.position.y > heightActivation)
		{
			grounded = false;
			if(!inZDirection)
			{
				m_rigid.constraints = RigidbodyConstraints.FreezePositionZ;       
			}
			else
			{
				m_rigid.constraints = RigidbodyConstraints.FreezePositionX;       
			} 
			
			if(falling)
			{
				transform.rotation = Quaternion.Euler(__actualRotation);
			}
			else
			{
				transform.rotation = Quaternion.Euler(inAirRotation);
			}
			
		}
		
		if(oldPosition.y > transform.position.y)
		{
			falling = true;
			float tiltFactor = transform.position.y;
			// Tilt fades with height: with dynamicRotationHeight 1.75, a height of 2.625 gives 0.5
			// of inAirRotation, below 1.75 gives none and above 3.5 gives all of it.
			if(transform.position.y < dynamicRotationHeight)
			{
				tiltFactor = 0;
			}
			else if(transform.position.y > 2*dynamicRotationHeight)
			{
				tiltFactor = 1;
			}
			else
			{
				tiltFactor = (transform.position.y - dynamicRotationHeight)/dynamicRotationHeight;
			}
			
			__actualRotation = inAirRotation*tiltFactor;
			
			
		}
		else
		{
			falling = false;
		}
		
		// Above maxHeight, each step removes downVelocityOnMax from vertical speed and sets
		// forward speed to the takeoff value.
		if(transform.position.y > maxHeight)
		{
			Vector3 vel = m_rigid.velocity;
			vel.y -= downVelocityOnMax;
			
			if(!inZDirection)
			{
				vel.x = __JumpXvelocity;
			}
			else
			{
				vel.z = __JumpXvelocity;
			}
			
			m_rigid.velocity = vel;
		}
		
		// True only on the step the car leaves the ground.
		if(!grounded && old_grounded)
		{
			boost.jumpBoost(boostTimeInAir);
			__JumpXvelocity = cGC.oldMidSpeed;
		}
		
		old_grounded = grounded;
		cC.grounded = grounded;
		oldPosition = transform.position;
	}
}
