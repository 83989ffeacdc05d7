// Stand-in for the engine's standard-asset CarController (wheel colliders, engine torque, gears, sound), in
// the modified form the project used: plain driving. While driveEnabled, Move turns the car by
// steering × m_MaximumSteerAngle degrees a second and moves its speed toward accel × m_Topspeed (the
// footbrake, given as a negative value, slows it, the handbrake stops it); the Rigidbody carries the car
// along its forward axis at that speed.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
        public float m_MaximumSteerAngle = 25f;
        public float m_Topspeed = 200f;
        /// <summary>Stand-in only: speed change per second, in speed units.</summary>
        public float m_Acceleration = 100f;
        public bool driveEnabled = true;
        public bool grounded = true;

        float speed;
        Rigidbody body;

        /// <summary>Speed in the car's speed units (capped by m_Topspeed).</summary>
        public float CurrentSpeed { get { return speed; } }
        /// <summary>Speed in world units a second.</summary>
        public float worldUnitSpeed { get { return speed; } }

        void Awake()
        {
            body = GetComponent<Rigidbody>();
        }

        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            steering = Mathf.Clamp(steering, -1f, 1f);
            accel = Mathf.Clamp01(accel);
            footbrake = -Mathf.Clamp(footbrake, -1f, 0f);
            handbrake = Mathf.Clamp01(handbrake);
            float dt = Time.fixedDeltaTime;

            if (driveEnabled)
            {
                transform.Rotate(0f, steering * m_MaximumSteerAngle * dt, 0f);
                float wanted = accel * m_Topspeed;
                if (speed < wanted) speed = Mathf.Min(wanted, speed + m_Acceleration * accel * dt);
                else if (footbrake > 0f || accel == 0f) speed = Mathf.Max(wanted, speed - m_Acceleration * Mathf.Max(footbrake, 0.1f) * dt);
            }
            if (handbrake > 0f) speed = 0f;
            speed = Mathf.Min(speed, m_Topspeed);

            if (body != null)
            {
                Vector3 v = transform.forward * speed;
                if (!grounded) v.y = body.velocity.y;
                body.velocity = v;
            }
        }
    }
}
