/*
 * Tracks the player's shield and health and applies hits from triggers. Enemy bullets deal their
 * own damage value. Other enemies and obstacles get their damage from Triggerdamage, based on
 * total capacity, and obstacle hits are throttled. Damage is skipped while the game is done or any
 * invulnerability or boost flag is set, and a hit that leaves health at zero or below asks
 * GameStateManager for death.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;

public class PlayerHealth : MonoBehaviour
{
	public GameObject explosionParticles;

	public static PlayerHealth instance;

	private planeStats ps;
	
	public double health = 10;
	public double maxHealth = 10;

	public double shield = 10;
	public double maxShield = 10;
	
	public double shieldRegenDuration = 10;

	public bool __gameDone;

	private Vector3 lastContact;
	
	private Triggerdamage td;

	private EnemyBulletHealth ebh;

	public bool __isInvulnerable;	
	
	public OnCollisionActivate oca;

	private float lastContactTime = 0f;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Start()
	{
		ps = planeStats.instance;

		// Shield keeps its inspector value; only health comes from the plane stats.
		maxHealth = health = ps.getPlaneHealth();
	}

	public void reset()
	{
		health = maxHealth;
	}

	void OnCollisionEnter(Collision collision)
	{
		foreach (var item in collision.contacts)
		{
			Debug.DrawRay(item.point, item.normal, Color.white);
			// Keeps only the last contact point, which is later passed to obstacle damage.
			lastContact = item.point;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Enemy")
		{
			ebh = other.gameObject.GetComponent<EnemyBulletHealth>();

			if (ebh != null)
			{
				damage(other.gameObject.GetComponent<EnemyBulletDamage>().damage);
				ebh.damage();
				return;
			}

			td = other.gameObject.GetComponent<Triggerdamage>();

			if (!td.wasExec())
			{
				damage(td.getDamage(maxHealth + maxShield));
			}
		}

		if (other.gameObject.tag == "Obstacle")
		{
			td = other.gameObject.GetComponent<Triggerdamage>();
			obstacleHitDamage(lastContact, td.getDamage(maxHealth + maxShield));
		}
	}

	public void setInvulnerability(bool enable)
	{
		__isInvulnerable = enable;
	}

	private void damage(double dmg)
	{
		if (!__gameDone && !__isInvulnerable && !oca.invulnerable && !oca.invulnerable2 && !oca.boosting)
		{
			// The shield absorbs damage first: with shield 3 and health 10, 5 damage leaves the
			// shield at -2, so health drops to 8 and the shield is set to 0.
			shield -= dmg;

			if (shield < 0)
			{
				health += shield;

				shield = 0;
			}

			if (health <= 0)
			{
				GameStateManager.instance.triggerDeath();
			}

			screenShake();
		}
	}

	public void obstacleHitDamage(Vector3 lastContact, double dmg)
	{
		// Allows at most one obstacle hit per 0.25 s of scaled time.
		if (lastContactTime > 0.25f)
		{
			damage(dmg, lastContact);

			lastContactTime = 0f;
		}
	}

	void Update()
	{
		lastContactTime += Time.deltaTime;
	}

	private void damage(double dmg, Vector3 dmgPosition)
	{
		if (explosionParticles != null)
		{
			GameObject explosion = Instantiate(explosionParticles);
			explosion.transform.position = transform.position;
			explosion.transform.parent = GarbageTag.garbageTransform;
		}
		
		damage(dmg);
	}

	private void screenShake()
	{
		if (FollowAndShake.instance != null)
		{
			FollowAndShake.instance.startShake();
		}
	}
}
