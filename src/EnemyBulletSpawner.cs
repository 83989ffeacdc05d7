/*
 * Fires a bullet prefab from this object's position on a repeating timer and sets each bullet's
 * damage from a linked trigger damage value. EnrageTimer can shorten the interval and raise the
 * damage through setEnrageFactors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBulletSpawner : MonoBehaviour {
    public GameObject SpawnObject;
    public Triggerdamage td;
    public float startDelay = 1f;
    public float spawnDelay = 2f;
    public float percDamageFromTriggerDamage = 0.25f;

    private GameObject bullet;
    private EnemyBulletDamage bd;

    private float enrageDelayFactor = 1f;
    private double enrageDamageFactor = 1f;

    void OnEnable(){
        StartCoroutine(cyc_spawn());
    }

    public void setEnrageFactors(double _enrageDamageFactor, float _enrageDelayFactor){
        enrageDelayFactor = _enrageDelayFactor;
        enrageDamageFactor = _enrageDamageFactor;
    }

	IEnumerator cyc_spawn(){
        yield return new WaitForSeconds(startDelay);
        while(true){
            spawn(SpawnObject);
            // The delay is recomputed on every loop, so new enrage factors apply from the next
            // wait; with spawnDelay 2 and factor 0.5, bullets come every second.
            yield return new WaitForSeconds(spawnDelay*enrageDelayFactor);
        }
    }

    void spawn(GameObject go){

        bullet = Instantiate(go);
        bullet.transform.position = transform.position;
        bullet.transform.parent= GarbageTag.garbageTransform;
        bd = bullet.GetComponent<EnemyBulletDamage>();
        if(bd!=null){
            // Example: trigger damage 40 × 0.25 × enrage factor 2 gives 20; bullets without an
            // EnemyBulletDamage keep their own damage.
            bd.damage = td.triggerDamage * percDamageFromTriggerDamage * enrageDamageFactor;
        }
    }
}
