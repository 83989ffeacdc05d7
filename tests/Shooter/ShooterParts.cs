using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

// Scene parts the shooter tests share (the host's part), beside LevelScene.
static class ShooterParts
{
    /// <summary>A mission board holding the one mission T, which ChallengeManager makes the active one, and the
    /// main camera its sounds use; runs past the board's delayed reload.</summary>
    public static T Mission<T>(float toReach = 10) where T : challengeImplementation
    {
        var cam = new GameObject("MainCamera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var go = new GameObject("Missions");
        go.SetActive(false);
        go.AddComponent<ChallengeManager>()._challengeProgressTexts.challengeProgressValue = go.AddComponent<Text>();
        T mission = go.AddComponent<T>();
        mission._cState.numberToReach = toReach;
        go.SetActive(true);
        Loop.Run(0.3f);
        return mission;
    }

    /// <summary>An enemy as the spawners make them: tagged, with health, a Rigidbody and its explosion.</summary>
    public static EnemyHealth Enemy(Vector3 at, double baseHealth = 1, string tag = "Enemy")
    {
        var go = EngineTest.Inactive(tag, tag);
        go.transform.position = at;
        go.AddComponent<Rigidbody>();
        var health = go.AddComponent<EnemyHealth>();
        health.baseHealth = baseHealth;
        health.explosionParticles = Loop.Prefab("Explosion");
        go.SetActive(true);
        return health;
    }

    /// <summary>A trigger pickup with the given tag at a position; its config component is added by the caller.</summary>
    public static GameObject Pickup(string tag, Vector3 at)
    {
        var go = EngineTest.Inactive(tag, tag);
        go.transform.position = at;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }
}
