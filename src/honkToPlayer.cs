/*
 * Honks once when the "Player" object comes within honk_distance. It plays honkSound at this
 * position, shows honkObject and hides it again after honkObjectTime seconds.
 */
using UnityEngine;

public class honkToPlayer : MonoBehaviour {


    private GameObject player;
    private Transform p_transform;

    public float honk_distance = 5f;
    public float actual_distance;

    private Vector3 delta;

    /// <summary>
    /// Never cleared, so each instance honks at most once.
    /// </summary>
    private bool hasHonked;

    public AudioClip honkSound;

    public GameObject honkObject;
	public float honkObjectTime = 1f;
	
	/// <summary>
	/// -1 keeps the countdown idle until the honk sets it.
	/// </summary>
	private float ttl = -1;




	// Use this for initialization
	void Start () {
	    
        player = GameObject.FindGameObjectWithTag("Player");
        p_transform = player.GetComponent<Transform>();

	}
	
	// Update is called once per frame
	void Update () {
	
        delta = transform.position - p_transform.position;
        actual_distance = delta.magnitude;

        if(!hasHonked && (actual_distance < honk_distance))
        {
            hasHonked = true;
            if (honkSound != null)
            {
                AudioSource.PlayClipAtPoint(honkSound, transform.position);
            }

            ttl = honkObjectTime;
            if(honkObject != null)
            {
                honkObject.SetActive(true);
            }
			
			
        }
		
		// With honkObjectTime at 0 or less the countdown never runs, so honkObject stays visible.
		if(hasHonked && ttl > 0)
		{
			ttl -= Time.deltaTime;
			if (ttl < 0)
            {
				if(honkObject != null)
				{
					honkObject.SetActive(false);
				}
			}
		}

	}
}
