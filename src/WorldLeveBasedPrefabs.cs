/*
 * Chooses one world set from the current game level and applies it once at start. Foreground
 * pieces go to the slide mover, enemy prefabs go to the raster spawner, and the set's light, fog,
 * cloud and sky colours go to the scene. Start picks the level, selectPool maps it to a set index
 * that wraps around, and setPoolActive applies that index, so __poolNr must be set before
 * setPoolActive runs.
 */
using UnityEngine;

public class WorldLeveBasedPrefabs : MonoBehaviour
{
    [System.Serializable]
    public class worldSet
    {
        public GameObject[] ForeGroundElements;
        public GameObject[] EnemiesNormal;
        public GameObject[] EnemiesBlocker;
        public GameObject[] EnemiesShooter;

        public Color directionalLightColor;
        public Color fogColor= Color.white;

        public GameObject CloudsParticlePrefab;
        public Color gradientSkyTop;
        public Color gradientSkyBottom;
    }

    public EnvironmentSlideMove foregroundSlideMove;
    public RasteredSpawner rasterEnemySpawner;
    public Light directionalLight;

    public GameObject CloudsParent;
    public MeshRenderer GradientSky;

    public worldSet[] WorldSets;

    private GameLevelManager glm;
    public int __gameLevel;
    public int __poolNr;
    private int __wiederholung;

    private string __levelNamePostfix = string.Empty;

    private void Awake()
    {
        // Set in Awake so the flag is in place before any Start runs, including this component's
        // own Start, which hands the slide mover its pool.
        foregroundSlideMove.__externallyControlled = true;
    }

    private void Start()
    {
        if (GameTypeManager.mode == GameTypeManager.gameType.normal)
        {
            glm = GameLevelManager.instance;
            __gameLevel = GameLevelManager.GameLevel;
        }
        else
        {
            if (GameLevelManager.GameLevel >= 2)
            {
                // In any non-normal mode an earlier level is picked at random. The int overload of
                // Random.Range excludes its upper bound, so GameLevel 5 gives 2, 3 or 4, and
                // GameLevel 2 gives 2.
                __gameLevel = UnityEngine.Random.Range(2, GameLevelManager.GameLevel);
            }
            else
            {
                __gameLevel = 2;
            }
        }
        selectPool();
        setPoolActive();
    }

    private void selectPool()
    {
        if (WorldSets.Length > 0)
        {
            // Levels count from 1 and cycle through the sets: with 3 sets, level 7 gives pool 6 %
            // 3 = 0 and __wiederholung 2.
            __poolNr = ((__gameLevel - 1) % WorldSets.Length);
            __wiederholung = (int)((float)(__gameLevel - 1) / WorldSets.Length);
        }
    }

    private void setPoolActive()
    {
        // The foreground pool is assigned before prepareAndSpawn, and the enemy pools before
        // startSpawning, so each spawner starts with this world's prefabs.
        foregroundSlideMove.Objectpool = WorldSets[__poolNr].ForeGroundElements;
        foregroundSlideMove.prepareAndSpawn();
        // An empty enemy array leaves the spawner's current pool in place instead of replacing it.
        if (WorldSets[__poolNr].EnemiesNormal.Length > 0)
        {
            rasterEnemySpawner.__normalPool = WorldSets[__poolNr].EnemiesNormal;
        }
        if (WorldSets[__poolNr].EnemiesShooter.Length > 0)
        {
            rasterEnemySpawner.__shooterPool = WorldSets[__poolNr].EnemiesShooter;
        }
        if (WorldSets[__poolNr].EnemiesBlocker.Length > 0)
        {
            rasterEnemySpawner.__blockerPool = WorldSets[__poolNr].EnemiesBlocker;
        }
        rasterEnemySpawner.startSpawning();
        directionalLight.color = WorldSets[__poolNr].directionalLightColor;
        RenderSettings.fogColor = WorldSets[__poolNr].fogColor;

        GameObject cloudParticle = WorldSets[__poolNr].CloudsParticlePrefab != null ? Instantiate(WorldSets[__poolNr].CloudsParticlePrefab) : null;
        if (cloudParticle != null)
        {
            cloudParticle.transform.SetParent(CloudsParent.transform);
            cloudParticle.transform.position = CloudsParent.transform.position;
            cloudParticle.transform.rotation = CloudsParent.transform.rotation;
        }

        if (GradientSky != null)
        {
            GradientSky.material.SetColor("_TopColor",WorldSets[__poolNr].gradientSkyTop);
            GradientSky.material.SetColor("_BottomColor",WorldSets[__poolNr].gradientSkyBottom);
        }
    }
}
