/*
 * Spins target about its y axis at __speed / speedDivisor turns per second, stepped in
 * FixedUpdate. The static instance is cleared when this object is destroyed.
 */
using UnityEngine;

public class rotateSpeedDependant : MonoBehaviour
{
    public float speedDivisor = 100.0f;

    public static rotateSpeedDependant instance;
    public float __speed;
    public Transform target;

    Vector3 rotationVector;


    void Awake()
    {
        instance = this;
    }


    void OnDestroy()
    {
        instance = null;
    }

    void FixedUpdate () {

        rotationVector = Vector3.zero;
        // Speed 50 with divisor 100 gives half a turn per second, which is 3.6 degrees per 0.02 s
        // step.
        rotationVector.y = __speed * Time.fixedDeltaTime / speedDivisor * 360;
        target.Rotate(rotationVector);
    }
}
