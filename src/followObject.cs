/*
 * Keeps this object at its startup x and y while following the target's z with the offset it had
 * at Awake.
 */
using UnityEngine;

public class followObject : MonoBehaviour 
{
	public Transform targetObject;

    Vector3 startupDelta;
    Vector3 startupPos;
    public static followObject instance;

    Vector3 pos;

	// Use this for initialization
	void Awake () 
    {
        startupPos = this.transform.position;
        // targetObject must be assigned before Awake runs.
        startupDelta = this.transform.position - targetObject.position;
	}
	
	// Update is called once per frame
	void Update () 
    {
        pos = startupPos;
        pos.z = targetObject.position.z + startupDelta.z;
        this.transform.position = pos;
	}
}
