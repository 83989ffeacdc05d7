/*
 * Draws an editor gizmo sphere of sphereSize in colour c at this object's position.
 */
using UnityEngine;

public class showGizmoSphere : MonoBehaviour {

    public float sphereSize = 1.0f;
    public Color c = Color.gray;

    void OnDrawGizmos()
    {
        Gizmos.color = c;
        Gizmos.DrawSphere(transform.position, sphereSize);
    }
}
