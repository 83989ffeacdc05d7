/*
 * Holds only the damage amount, 1 unless changed in the Inspector.
 */
using UnityEngine;

public class EnemyBulletDamage : MonoBehaviour {

    public double damage = 1;
}
