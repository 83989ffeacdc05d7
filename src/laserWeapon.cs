/*
 * A trigger-collider laser that damages every Enemy- or Boss-tagged object with an EnemyHealth
 * while enabled, using planeStats' weapon damage. enableLaser switches the flag, the collider and
 * a companion object together and stops running coroutines.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class laserWeapon : MonoBehaviour 
{
    public static laserWeapon instance;

    planeStats ps;
    public GameObject syncActiveGameobject;
    [Range(0.0f,0.3f)]
    public float shootDelay = 0.1f;

    BoxCollider col;

    public bool __weaponEnabled;

    EnemyHealth eHealth;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        
    }

	void Start () 
    {
        col = this.gameObject.GetComponent<BoxCollider>();
        // planeStats.instance is read once here, so it must exist by Start.
        ps = planeStats.instance;
        instance = this;
	}

    public void enableLaser(bool enable)
    {
        __weaponEnabled = enable;
        StopAllCoroutines();
        col.enabled = enable;
        syncActiveGameobject.SetActive(enable);
    }

    void OnTriggerEnter(Collider other)
    {
        damageOther(other);
    }

    void OnTriggerStay(Collider other)
    {
        // Damage is applied on entry and again on every physics step of contact, so total damage
        // grows with contact time.
        damageOther(other);
    }

    void damageOther(Collider other)
    {
        if (__weaponEnabled)
        {
            if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "Boss")
            {
                eHealth = other.gameObject.GetComponent<EnemyHealth>();

                if (eHealth != null)
                {
                    double dmg = ps.getWeaponDamage();
                    eHealth.damage(dmg, false);
                }
            }
        }
    }
}
