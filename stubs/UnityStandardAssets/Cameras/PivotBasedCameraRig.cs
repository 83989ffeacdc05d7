// Stand-in for the engine's standard-asset camera rig (AbstractTargetFollower and PivotBasedCameraRig): it
// keeps the target to follow (m_Target, found by the "Player" tag when not set) and calls FollowTarget every
// frame with that frame's time.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public abstract class AbstractTargetFollower : MonoBehaviour
    {
        [SerializeField] protected Transform m_Target;
        [SerializeField] protected bool m_AutoTargetPlayer = true;

        protected virtual void Start()
        {
            if (m_AutoTargetPlayer && m_Target == null) FindAndTargetPlayer();
        }

        void Update()
        {
            if (m_AutoTargetPlayer && m_Target == null) FindAndTargetPlayer();
            FollowTarget(Time.deltaTime);
        }

        protected abstract void FollowTarget(float deltaTime);

        public void FindAndTargetPlayer()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null) SetTarget(player.transform);
        }

        public virtual void SetTarget(Transform newTransform) { m_Target = newTransform; }
        public Transform Target { get { return m_Target; } }
    }

    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
    }
}

namespace UnityStandardAssets.Utility
{
    // imported by AutoCamRoadRush; nothing of it is used
    internal static class NamespaceAnchor { }
}
