/*
 * Removes an object once the tagged Player has moved more than distanceToSelfdestroy past it along
 * z (or x), or once its mesh goes out of view after being visible for longer than
 * minimalTimeInsideCam. Start looks up the player and the renderer, and Update counts and decides
 * every frame.
 */
using UnityEngine;

public class selfdestroyWhenCarIsAway : MonoBehaviour
{

    private Transform player;
    private float __actualDistance;
    public float distanceToSelfdestroy = 200;
    public bool IWasInsideCam;
    public bool InOutOfCamSelfdestroy = true;
    public bool selfDestroyEnabled = true;
    public float minimalTimeInsideCam = 1;
    private MeshRenderer my_renderer;
    public bool inZDirection = true;
    private float timeAlive;
    private float timeInsideCam;

	private void Start ()
	{
		// Needs an object tagged Player in the scene when this starts.
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
		my_renderer = this.gameObject.GetComponent<MeshRenderer>();
		timeAlive = 0;
		timeInsideCam = 0;
	}
	
	private void Update ()
    {   
		timeAlive = timeAlive + Time.deltaTime;
        if(!inZDirection)
        {
            // The distance is signed, so only objects behind the player count. With the player at
            // z 500 and the object at z 250 the distance is 250, which destroys it at the default
            // limit of 200.
            __actualDistance = player.position.x - transform.position.x;
        }
        else
        {
            __actualDistance = player.position.z - transform.position.z;
        }
		if(__actualDistance > distanceToSelfdestroy)
        {
            Destroy(this.gameObject);
        }
		// isVisible counts any camera, including the scene view. timeInsideCam resets whenever the
		// mesh is hidden, so the visible time must be continuous.
		if (my_renderer != null)
		{   if(IWasInsideCam)
			if(!my_renderer.isVisible)
			{
				Destroy(this.gameObject);
			}
			if(!my_renderer.isVisible)
			{
				timeInsideCam = 0;
			}
			else
			{
				timeInsideCam = timeInsideCam + Time.deltaTime;
				if(timeInsideCam > minimalTimeInsideCam)
				{
					IWasInsideCam = true;
				}
			}
		}
	}
}
