/*
 * Computes a fixed damage value at Start and adds a share of the player's health each time the
 * damage is taken.
 */
using UnityEngine;

public class Triggerdamage : MonoBehaviour {

	[Range(0.0f,1.0f)]
	public float percDamageToPlayer;

	public double baseDamageValue = 10, damageLevelExponent = 1.0;
	public double triggerDamage;

	// is triggerDamage delivered this game?
	private bool __triggerDamageDelivered;

	// Use this for initialization
	void Start () {
		if (GameTypeManager.mode == GameTypeManager.gameType.highscoreMode) {
			// Damage grows geometrically with level: base 10, exponent 1.1 and level 2 give 12.1;
			// exponent 1.0 keeps 10 at every level.
			triggerDamage = baseDamageValue * Mathd.Pow (damageLevelExponent, GameLevelManager.instance.HighScorePseudoLevel);
		} else {
			triggerDamage = baseDamageValue * Mathd.Pow (damageLevelExponent, GameLevelManager.instance.__gameLevel);
		}
	}

	public double getDamage(double playerHealth) {
		double p = 0.0;
		// With triggerDamage 12.1, percDamageToPlayer 0.1 and health 50, the result is 12.1 + 5 =
		// 17.1; each call also marks the damage as delivered.
		p = triggerDamage + ((percDamageToPlayer) * playerHealth);
		__triggerDamageDelivered = true;
		return p;
	}

	public bool wasExec() {
		return __triggerDamageDelivered;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
