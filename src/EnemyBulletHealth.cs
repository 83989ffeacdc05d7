/*
 * When damaged, spawns the explosion prefab at the bullet's position under the shared garbage
 * parent, then destroys the bullet object.
 */
using UnityEngine;

public class EnemyBulletHealth : MonoBehaviour {
    
    public GameObject explosionParticles;

    public void damage() {
        GameObject tmpExp = Instantiate(explosionParticles);
        tmpExp.transform.position = transform.position;          //set particle to transform position
        tmpExp.transform.parent = GarbageTag.garbageTransform;
        
        Destroy(this.gameObject); // destroy missile
    }
}
