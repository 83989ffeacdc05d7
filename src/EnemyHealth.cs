/*
 * Tracks an enemy's health, scales it by level at start, and runs the death sequence once when
 * health reaches zero. Damage arrives through damage, damage_perc, kill or a collision with the
 * player. Each hit updates the health fraction and any child health bar. The first hit that drops
 * health to zero or below spawns an explosion, fires _OnKilled, flings the body with deathPush,
 * updates the kill missions and grants the rewards.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyHealth : MonoBehaviour {
    
    [System.Serializable]
    public class mEvent :UnityEvent{}
    public mEvent _OnKilled;
    
    public double baseHealth = 1;
    public double __health;
    public GameObject explosionParticles;

    bool __imKilled=false;
    [Range(0,2)]
    public float enemyDependantMoney = 1f;

    public double __healthMultiplier=1f;
    public double __healthPercentage=1f;

    public double __startHealth = 1f;

	void Start () {
        // __healthMultiplier is Mathd.Pow of enemyLevelStrengthFactor and the level: with factor
        // 1.2 and level 3 it is 1.728, so baseHealth 10 becomes 17.28. Highscore mode uses the
        // fixed pseudo level instead of the stored one.
        if(GameTypeManager.mode == GameTypeManager.gameType.highscoreMode){
            __healthMultiplier = Mathd.Pow(GameLevelManager.instance.enemyLevelStrengthFactor,GameLevelManager.instance.HighScorePseudoLevel);
        }
        else{
            __healthMultiplier = Mathd.Pow(GameLevelManager.instance.enemyLevelStrengthFactor,GameLevelManager.lastLoadedLevel);
        }
        __health = baseHealth*__healthMultiplier;
        // __startHealth is the reference for the health fraction and for the coin reward.
        __startHealth = __health;
    }

    void OnCollisionEnter(Collision collision) {
        foreach (ContactPoint contact in collision.contacts) {
        }
        if (collision.gameObject.tag == "Player"){
            // Touching the player deals a flat 100, not scaled by level.
            damage(100);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Bullet")
        {
        }

    }
    public void kill(){
        // Twice the current health leaves health at minus its current value, so a living enemy
        // dies.
        damage(2*__health, false);
    }

	public void damage_perc(double perc){
        // The percentage applies to current health, not start health: 0.5 against 40 remaining
        // deals 20.
        damage(perc*__health);
	}

    public void damage(double dmg, bool isCrit=false){
        __health-=dmg;
        __healthPercentage = __health/__startHealth; 

        enemyManageHealthbarDamagetext hd = GetComponentInChildren<enemyManageHealthbarDamagetext>();
        if(hd!=null){
            hd.setDamage(dmg, __health <= 0, isCrit);
        }

        // __imKilled lets the death branch run only once, so later hits on a dead enemy still
        // reach the health bar but add no kills or coins.
        if(__health <= 0 && !__imKilled){
            GameObject tmpExp = Instantiate(explosionParticles);
            tmpExp.transform.position = transform.position;          //set particle to transform position
            tmpExp.transform.parent= GarbageTag.garbageTransform;

            if(!__imKilled){
                _OnKilled.Invoke();
                deathPush();
                if(gameObject.tag == "Boss"){
                    Mission_DefeatBosses.Static_addChVal(1);
                }
            }
            
            __imKilled = true; // set the enemy to dead, so no further kills
		    Mission_KillEnemies.Static_addChVal(1);

            rewardCoins();
        }
    }
    private void rewardCoins(){
        if(GameTypeManager.mode == GameTypeManager.gameType.normal ){
            levelCoinCounter.instance.addCoins(__startHealth*enemyDependantMoney,planeStats.instance.getMoneyMultiplier());
        }

        LevelKillCounter.addKills(1);
        if(GameTypeManager.mode == GameTypeManager.gameType.highscoreMode){
            mission_HighScorePoints.Static_addChVal(1);
        }
    }
    public void deathPush(){
        moveScriptXYZ mXYZ = this.gameObject.GetComponent<moveScriptXYZ>();
        if(mXYZ!=null){
            mXYZ.enabled = false;
        }

        Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();
        // Freeing all constraints lets the random velocity and spin take full effect; a Rigidbody
        // must be present here.
        rb.constraints = RigidbodyConstraints.None; 
        Vector3 velocity = rb.velocity;
        velocity.y = Random.Range(0f,2f);
        velocity.z = Random.Range(20f,25f);
        velocity.x = Random.Range(-1f,1f);
        rb.velocity = velocity;

        float randomFloatX = Random.Range(0,360);
        float randomFloatY = Random.Range(0,360);
        float randomFloatZ = Random.Range(0,360);
        rb.angularVelocity = new Vector3(randomFloatX,randomFloatY,randomFloatZ);

        dismount_traffic dt = this.gameObject.GetComponent<dismount_traffic>();
        if(dt!=null){
            dt.dismount();
        }
    }
}
