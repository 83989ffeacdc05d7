/*
 * Moves a rigidbody at a constant velocity, the component-wise product of speed and direction,
 * which is set again every physics step.
 */
using UnityEngine;

public class moveScriptXYZ : MonoBehaviour 
{

    public Vector3 speed = new Vector3(1, 1, 1);
    public Vector3 direction = new Vector3(-1, 0, 0);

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
