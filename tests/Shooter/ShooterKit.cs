using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

// Scene pieces of the shooter's fight that the jobs R2-R7 share: shots, the laser, enemies, enemy bullets, UI texts.
static class ShooterKit
{
    /// <summary>The player's shot prefab, as the weapon fires it: a small trigger that moves ahead (speed 0: stays).</summary>
    public static GameObject ShotPrefab(float speed = 20f)
    {
        GameObject shot = Loop.Prefab("Shot");
        shot.tag = "Bullet";
        shot.AddComponent<SphereCollider>().isTrigger = true;
        shot.AddComponent<Rigidbody>().isKinematic = true;
        shot.AddComponent<BulletDamage>();
        shot.AddComponent<BulletHealth>().explosionParticles = Loop.Prefab("ShotExplosion");
        if (speed > 0f) shot.AddComponent<moveShot>().playerRelativeSpeed = speed;
        return shot;
    }

    /// <summary>A shot placed in the scene with a given damage (as spawnShots sets it).</summary>
    public static GameObject Shot(Vector3 at, double damage)
    {
        GameObject shot = Object.Instantiate(ShotPrefab(0f));
        shot.transform.position = at;
        shot.GetComponent<BulletDamage>().damage = damage;
        return shot;
    }

    /// <summary>An enemy that can be shot: health, explosion, a Rigidbody to be pushed away on death, and
    /// (optionally) the HP bar and combat text that show its hits.</summary>
    public static EnemyHealth Enemy(Vector3 at, double baseHealth, Vector3 size, bool withHud = true)
    {
        GameObject e = EngineTest.Inactive("Enemy", "Enemy");
        e.transform.position = at;
        e.AddComponent<BoxCollider>().size = size;
        e.AddComponent<Rigidbody>();
        EnemyHealth eh = e.AddComponent<EnemyHealth>();
        eh.baseHealth = baseHealth;
        eh.explosionParticles = Loop.Prefab("EnemyExplosion");
        if (withHud)
        {
            GameObject combatText = Loop.Prefab("CombatText");
            combatText.AddComponent<Text>();
            combatText.AddComponent<Animator>();
            GameObject bar = new GameObject("HpBar");
            bar.transform.SetParent(e.transform, false);
            bar.AddComponent<Slider>();
            bar.AddComponent<ShowEnemyHp>().eh = eh;
            enemyManageHealthbarDamagetext hud = e.AddComponent<enemyManageHealthbarDamagetext>();
            hud.goSlider = bar;
            hud.goCombatText = combatText;
        }
        e.SetActive(true);
        return eh;
    }

    /// <summary>The player's laser beam (off until enabled): a trigger that hurts what it touches.</summary>
    public static laserWeapon Laser(Vector3 at)
    {
        GameObject beam = EngineTest.Inactive("Laser");
        beam.transform.position = at;
        beam.AddComponent<BoxCollider>().isTrigger = true;
        beam.AddComponent<Rigidbody>().isKinematic = true;
        laserWeapon laser = beam.AddComponent<laserWeapon>();
        laser.syncActiveGameobject = new GameObject("LaserFx");
        beam.SetActive(true);
        return laser;
    }

    /// <summary>An enemy that hurts the player on touch (tag "Enemy" or "Obstacle" with Triggerdamage).</summary>
    public static Triggerdamage Hurter(string tag, Vector3 at, double baseDamage, float percOfPlayer = 0f)
    {
        GameObject e = EngineTest.Inactive(tag, tag);
        e.transform.position = at;
        e.AddComponent<BoxCollider>().isTrigger = true;
        Triggerdamage td = e.AddComponent<Triggerdamage>();
        td.baseDamageValue = baseDamage;
        td.percDamageToPlayer = percOfPlayer;
        e.SetActive(true);
        return td;
    }

    /// <summary>The player gets the collider and Rigidbody that let enemies reach it.</summary>
    public static void GiveBody(GameObject player)
    {
        player.AddComponent<BoxCollider>();
        player.AddComponent<Rigidbody>().isKinematic = true;
    }

    public static Text TextObject(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<Text>();
    }

    public static int CountClones(string name)
    {
        int n = 0;
        foreach (Transform t in GarbageTag.garbageTransform) if (t.name == name + "(Clone)") n++;
        return n;
    }
}
