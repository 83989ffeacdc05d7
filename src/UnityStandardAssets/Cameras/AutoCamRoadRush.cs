/*
 * Overrides the rig's follow step so the camera tracks only the target's z position plus
 * m_distanceOffset. The rig's current x and y stay unchanged, so the camera slides along the road
 * without turning or moving sideways.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Utility;
using Random = UnityEngine.Random;

namespace UnityStandardAssets.Cameras
{
    [ExecuteInEditMode]
    public class AutoCamRoadRush : PivotBasedCameraRig
    {
        [SerializeField]
        public float m_distanceOffset;

        [SerializeField]
        public float m_xPosition = -7.5f;

        protected override void FollowTarget(float deltaTime)
        {
            // if no target, or no time passed then we quit early, as there is nothing to do
            if (!(deltaTime > 0) || m_Target == null)
            {
                return;
            }

            var pos = transform.position;
            pos.z = m_xPosition;

            // With target z 100 and m_distanceOffset -8, the rig moves to z 92.
            Vector3 movementVector = new Vector3(pos.x, pos.y, m_Target.position.z + m_distanceOffset);
            transform.position = movementVector;
            
        }
        
    }
}
