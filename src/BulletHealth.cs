/*
 * Gives a projectile a small health pool that is spent when it touches triggers tagged Enemy, Boss
 * or CritBox. Each such touch removes one point and spawns an explosion effect at the projectile,
 * parented under GarbageTag.garbageTransform.
 */
using DG.Tweening;
using UnityEngine;

public class BulletHealth : MonoBehaviour 
{
    public float health = 1f;
    public GameObject explosionParticles;
	// Use this for initialization
	void Start ()
    {	
	}
	
	// Update is called once per frame
	void Update () 
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy" ||
            other.gameObject.tag == "Boss" ||
            other.gameObject.tag == "CritBox")
        {
            // With the default health of 1, the first hit destroys the bullet; a larger value lets
            // it pass through that many targets.
            damage(1);
            GameObject expl = Instantiate(explosionParticles);
            expl.transform.position = this.transform.position;
            expl.transform.parent = GarbageTag.garbageTransform;
        }    
    }

    private void damage(float dmg)
    {
        health -= dmg;
        if(health <= 0f)
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {

    }
}
