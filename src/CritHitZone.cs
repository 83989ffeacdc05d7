/*
 * Forwards hits to EnemyHealth, multiplied by damageMultiplier.
 */
using UnityEngine;

public class CritHitZone : MonoBehaviour 
{
    public EnemyHealth eh;
    public double damageMultiplier = 10;

    public void damage(double dmg)
    {
        eh.damage(dmg * damageMultiplier,false);
    }
}
