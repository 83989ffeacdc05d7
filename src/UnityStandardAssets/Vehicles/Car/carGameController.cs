/*
 * Drives a car along a lane without player steering. Each physics step, FixedUpdate builds a
 * look-ahead target from the lane offset and the car's speed. It turns that target into a
 * normalized steering value, computes throttle or brake toward targetSpeed, and passes both to
 * CarController.Move. The lane's lateral position comes from steering.steer, and the normalized
 * position is forwarded to a TransformSideMove each step. A one-second coroutine keeps a short
 * speed history that other scripts read as oldMidSpeed. old_driveEnable is updated only at the end
 * of FixedUpdate, so setSpeed can see the step on which driving was switched on or off.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.Events;
using System.Collections;

namespace UnityStandardAssets.Vehicles.Car
{   

    public class carGameController : MonoBehaviour
    {	
		
		
		public UnityEngine.Vector3 driveDirection; 
		private bool left = true;
        /// <summary>
        /// Spur is the lane offset added to the car's projected position to form the steering
        /// target.
        /// </summary>
        public UnityEngine.Vector3 Spur;
		private UnityEngine.Vector3 _spur;
		
		/// <summary>
		/// Sets how far ahead of the car the target lies: the offset along driveDirection grows by
		/// steeringFactor times the current speed.
		/// </summary>
		[Range(-0.05f,0.3f)]
		[SerializeField] 
		private float steeringFactor = 0.03f;
		private UnityEngine.Vector3 selectedSpur;
        
        public mEvent OnChangeSpur;
		
		
        [Serializable]
        public class mEvent : UnityEvent {}

        private UnityEngine.Vector3 target;
        private float targetAngle;
        private UnityEngine.Vector3 localTarget;
		
		/// <summary>
		/// Filled by sampleSpeeds: oldSpeed1 and oldSpeed2 are the last two one-second samples of
		/// actSpeed, and oldMidSpeed is their mean.
		/// </summary>
		public float oldSpeed1{get; set;}
		public float oldSpeed2{get; set;}
		public float oldMidSpeed{get; set;}
		public float actSpeed;
        
		public bool old_driveEnable;
		public bool driveEnable = true;
		/// <summary>
		/// Seconds after driving is switched on before __tapEnabled becomes true.
		/// </summary>
		public float timeUntilTapEnabled = 2f;
		public bool __tapEnabled;
		
		
        public CarController m_Car; // the car controller we want to use
        private float accel; // -1 : backwards, 1: driving forward
        private float brake;
        public float steer; // steering angle of steering wheel: 0: no steering -1 linksanschlag +1rechtsanschlag
        private float h_brake; // handbrake
		
        [Range(10, 300)]
        [SerializeField] 
		public float targetSpeed = 75;
		
		[Range(0.001f, 1f)]
		[SerializeField]
		private float accelFactor = 1f;
		
		
		private float direction;  

        [Range(-90, 90)]
        public float minRotation = -90;

        [Range(-90, 90)]
        public float maxRotation = 90;
		
		private bool oldMouseTouch;
		private bool click;
		
		private Vector3 eulerAngle;
		private Rigidbody m_rigid;
		
		public TransformSideMove tsm;
		
		[Range(-1f, 1f)]
		public float percentagePosition;
		public SteerPosition steering;
		
		
        private void Start()
        {
            // get the car controller
            m_Car = GetComponent<CarController>();
			
			selectedSpur = Spur;
			old_driveEnable = false;
			
			StartCoroutine(sampleSpeeds());
        }
		
		/// <summary>
		/// Runs for the object's lifetime; with samples of 60 and then 80, oldMidSpeed becomes 70.
		/// </summary>
		private IEnumerator sampleSpeeds()
		{
			while(true)
			{
				oldSpeed2 = oldSpeed1;
				oldSpeed1 = actSpeed;
				oldMidSpeed = (oldSpeed1 + oldSpeed2)/2;
				
				yield return new WaitForSeconds (1f);
			}
		}

		public void setClick(bool val)
		{
			click = val;
		}
		
		public void changeLane()
		{
			click = true;
		}

        private void Update()
        {
			m_Car.driveEnabled = driveEnable;
        }
		
		
		/// <summary>
		/// Brings yaw into -180..180 so the clamp against min and max works; 350 becomes -10.
		/// </summary>
		private void limitRotation(float min, float max)
		{
			eulerAngle = transform.rotation.eulerAngles;
			//This keeps the angles to a range of -180 - 180
			while(eulerAngle.y > 180){
				eulerAngle.y -= 360;
			}
			while(eulerAngle.y < -180){
				eulerAngle.y += 360;
			}
			
			//This clamps the euler angles between the angles specified
			eulerAngle.y = Mathf.Clamp (eulerAngle.y, min, max);
			
			transform.localRotation = Quaternion.Euler(eulerAngle);
			
			if(m_rigid == null)
			{
				m_rigid = gameObject.GetComponent<Rigidbody>();
			}
		}
		

        private void setSpur()
        {
			if(driveEnable)
			{
				// The target keeps only the car's position along driveDirection (with
				// driveDirection (0,0,1) the x is dropped) and then adds the lane offset, so it
				// lies ahead in the chosen lane.
				target.x = driveDirection.x*transform.position.x;
				target.z = driveDirection.z*transform.position.z;
				target.y = 0f;
				target += selectedSpur;
				
				limitRotation(minRotation, maxRotation);

				localTarget = transform.InverseTransformPoint(target);
				// Angle of the target in the car's local frame, in degrees; a target at local (10,
				// 0, 10) gives atan2(-10, 10) = -45, negated to 45.
				targetAngle = -Mathf.Atan2(-localTarget.x, localTarget.z)*Mathf.Rad2Deg;
				

				direction = (transform.eulerAngles.y);
				// eulerAngles.y lies in 0..360; values above 90 are shifted down, so a yaw of 350
				// is treated as -10.
				if(direction > 90)
				{
					direction -= 360;
				}

				steer = targetAngle - direction;
				// Divides by the car's maximum steer angle; for example, 12.5 degrees over a
				// maximum of 25 gives 0.5.
				steer = steer/m_Car.m_MaximumSteerAngle;
			}
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawSphere(target, 2.0f);
        }


        private void setSpeed()
        {
			if(driveEnable)
			{
				actSpeed = m_Car.worldUnitSpeed; 
				// Proportional control: at targetSpeed 75 and speed 60, accel is 15 before
				// accelFactor; at speed 80, brake is 5 and accel is 0.
				if (actSpeed < targetSpeed)
				{
					accel = targetSpeed - actSpeed;
					brake = 0;
				}
				else
				{
					accel = 0;
					brake = actSpeed - targetSpeed; 
				}
				
				accel = accel * accelFactor;
				
				h_brake = 0f;
			}
			else
			{
				accel = 0;
                brake = 0;
                h_brake = 0;
				
				// Pulls the handbrake only on the single step where driving was just disabled.
				if(old_driveEnable && !driveEnable)
				{
					h_brake = 1f;
				}
			}
			
			// Fires once, on the step where driving turns on; depends on old_driveEnable still
			// holding the previous step's value.
			if(!old_driveEnable && driveEnable)
			{
				StartCoroutine(delayedTabEnable());
			}
        }
		
		private IEnumerator delayedTabEnable()
		{
			yield return new WaitForSeconds (timeUntilTapEnabled);
			__tapEnabled = true;
        }

        private void updateCar()
        {
			// brake is passed negated as the footbrake argument.
			m_Car.Move(steer, accel, -brake, h_brake);
        }

        private void calculateDrivingSide()
        {
			percentagePosition = steering.steerNormated;
			
			if(tsm != null)
			{
				tsm.value = percentagePosition;
			}
        }


        // FixedUpdate is called once per physics step
        private void FixedUpdate()
        {
            // pass the input to the car!
            float h = CrossPlatformInputManager.GetAxis("Horizontal"); // linear rechts links -1 links +1 rechts
            
			
			if(driveEnable)
			{
				if(h > 0.1f && left)
				{
					left = false;
					OnChangeSpur.Invoke();
				}
				if(h < -0.1f && !left)
				{
					left = true;
					OnChangeSpur.Invoke();
				}
				
				if(click)
				{
					left = !left;
					click = false;
					OnChangeSpur.Invoke();
				}
			}
			
			// The x component is overwritten just below by steering.steer, so only y and z of this
			// sum survive.
			_spur = Spur + steeringFactor*driveDirection*m_Car.CurrentSpeed;
			selectedSpur = _spur;

			selectedSpur.x = steering.steer;
			
            setSpur();
            setSpeed();
            updateCar();
			

            calculateDrivingSide();

			// Must stay last so the next step's transition checks compare against this step.
			old_driveEnable = driveEnable;
        }
        
    }
	
}
