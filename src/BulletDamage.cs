/*
 * Applies this bullet's damage on trigger contact: enemies and bosses take damage scaled by a
 * random crit roll, and crit boxes take the base damage.
 */
using UnityEngine;

public class BulletDamage : MonoBehaviour {

	public double damage = 1;
	bool isCrit = false;

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "Boss"){
			EnemyHealth eh = other.gameObject.GetComponent<EnemyHealth>();
			if(eh != null){
				// getCritFactor runs before isCrit is read, because C# evaluates arguments left to
				// right, so the flag matches this hit.
				eh.damage(damage * getCritFactor(), isCrit);
			}else{
				Debug.LogError("Enemy has no enemy-health script attached.");
			}

		}

		if(other.gameObject.tag == "CritBox"){
			CritHitZone chz = other.gameObject.GetComponent<CritHitZone>();
			if(chz != null){
				chz.damage(damage);
			}
		}
	}

	double getCritFactor(){
		double critChance = planeStats.instance.getCritChance ();
		float randomVal = UnityEngine.Random.Range (0f, 1f);
		if (randomVal < critChance) {
			isCrit = true;
			return planeStats.instance.getCritDamageMultiplier ();
		}
		isCrit = false;
		return 1;
	}
}
