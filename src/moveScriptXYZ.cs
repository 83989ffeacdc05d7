/*
 * Moves a rigidbody at a constant velocity, the component-wise product of speed and direction,
 * which is set again every physics step.
 */
using UnityEngine;

public class moveScriptXYZ : MonoBehaviour 
{

    public Vector3 speed = Vector3.one;
    public Vector3 direction = Vector3.left;

    private Vector3 movement;




    void Update () 
    {
        movement = new Vector3(speed.x * direction.x, speed.y * direction.y, speed.z * direction.z);
    }

    void FixedUpdate()
    {
        GetComponent<Rigidbody>().velocity = movement;
    }
}
