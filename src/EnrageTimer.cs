/*
 * Counts this enemy's lifetime and, once it passes timeToEnrage seconds, enrages it a single time:
 * it fires the animator trigger, activates an optional object and passes the damage and delay
 * factors to the linked bullet spawner.
 */
using UnityEngine;

public class EnrageTimer : MonoBehaviour {
    public float timeToEnrage = 60;
    public float __timeAlive;
    public string enrageTrigger="enrage";
    public bool __isEnraged;
    
    public double enrageDamageFactor = 2;
    public float enrageBulletDelayFactor = 0.5f;

    public EnemyBulletSpawner ebs;

    public Animator enrageAnim;
    public GameObject goActivateOnEnrage;

	void Update () {
        __timeAlive+=Time.deltaTime;
        if(__timeAlive > timeToEnrage && !__isEnraged){
            startEnrage();
        }
	}

    void startEnrage(){
        Debug.Log("Enemy goes to enrage");
        if(enrageAnim!=null){
            enrageAnim.SetTrigger(enrageTrigger);
        }
        if(goActivateOnEnrage!=null){
            goActivateOnEnrage.SetActive(true);
        }
        // The defaults double bullet damage and halve the fire interval.
        ebs.setEnrageFactors(enrageDamageFactor, enrageBulletDelayFactor);
        __isEnraged = true;

        // start faster bullets.
    }

}
