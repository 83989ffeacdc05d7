/*
 * The lateral lane position the car steers to. carGameController reads steer (the world x of the lane
 * target) and steerNormated (that x within the road, -1 at leftLaneX, +1 at rightLaneX, for
 * TransformSideMove). changeLane, wired to carGameController.OnChangeSpur, switches to the other lane;
 * steer then slides there at laneChangeSpeed world units a second.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class SteerPosition : MonoBehaviour
    {
        public float leftLaneX = -3f;
        public float rightLaneX = 3f;
        public float laneChangeSpeed = 12f;
        public bool onLeftLane = true;

        public float steer;
        public float steerNormated;

        void Start()
        {
            steer = onLeftLane ? leftLaneX : rightLaneX;
            normate();
        }

        public void changeLane()
        {
            onLeftLane = !onLeftLane;
        }

        void FixedUpdate()
        {
            steer = Mathf.MoveTowards(steer, onLeftLane ? leftLaneX : rightLaneX, laneChangeSpeed * Time.fixedDeltaTime);
            normate();
        }

        void normate()
        {
            steerNormated = Mathf.Approximately(leftLaneX, rightLaneX) ? 0f : Mathf.Lerp(-1f, 1f, Mathf.InverseLerp(leftLaneX, rightLaneX, steer));
        }
    }
}
