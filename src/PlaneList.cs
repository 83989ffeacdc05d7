/*
 * Keeps the displayed plane model in step with the plane level from planeStats. actualizePlane
 * runs on scene load, on a level change seen in Update, or when a marker starts. It picks the
 * prefab for the level and, if a PlanePositionMarker exists and permits it, spawns that prefab
 * under the marker and scales it. Depending on the marker's flags, it also disables the model's
 * shooting, animators and particles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlaneList : MonoBehaviour
{
	private GameObject tmpElement;

	public GameObject[] planes;

	private Transform planePosition;

	private GameObject lastSpawned;

	public static PlaneList instance;

	private int planeLevel;

	private int oldLevel;

	private void Awake()
	{
		SceneManager.sceneLoaded += OnLoad;

		instance = this;
	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnLoad;
	}

	private void OnLoad(Scene s, LoadSceneMode l)
	{
		actualizePlane();
	}

	private void Update()
	{
		planeLevel = planeStats.instance.getPlaneIndexLevel();

		// oldLevel starts at 0, so a level of 0 at startup does not trigger here; scene loads and
		// markers cover that case.
		if (planeLevel != oldLevel)
		{
			actualizePlane();
			oldLevel = planeLevel;
		}
	}

	public void actualizePlane()
	{
		planeLevel = planeStats.instance.getPlaneIndexLevel();

		__actualElement = getPlaneByLevel(planeLevel);

		// The previous spawn is destroyed only when no marker exists or the marker allows respawn.
		if (lastSpawned != null && (PlanePositionMarker.instance == null || PlanePositionMarker.instance.allowRespawn))
		{
			Destroy(lastSpawned);
		}

		if (PlanePositionMarker.instance != null)
		{
			// Without allowRespawn, a marker that already holds a plane keeps it.
			if (PlanePositionMarker.instance.__spawnedElement == null || PlanePositionMarker.instance.allowRespawn)
			{
				planePosition = PlanePositionMarker.instance.gameObject.GetComponent<Transform>();

				lastSpawned = Instantiate(__actualElement);
			
				lastSpawned.transform.SetParent(planePosition.transform);
				
				lastSpawned.transform.position = planePosition.transform.position;
				lastSpawned.transform.rotation = planePosition.transform.rotation;

				float scaleF = PlanePositionMarker.instance.spawnScale;

				Vector3 scale = new Vector3(scaleF,scaleF,scaleF);
				
				lastSpawned.transform.localScale = scale;
				
				PlanePositionMarker.instance.setSpawnedElement(lastSpawned);

				if (PlanePositionMarker.instance.deactivateShoot)
				{
					spawnShots[] deactiveScript = lastSpawned.GetComponentsInChildren<spawnShots>();

					foreach (spawnShots sh in deactiveScript)
					{
						sh.setEnable(false);
					}
				}

				if (PlanePositionMarker.instance.deactivateAnimations)
				{
					Animator[] deactvateAnimators = lastSpawned.GetComponentsInChildren<Animator>();

					foreach (Animator anim in deactvateAnimators)
					{
						anim.enabled = false;
					}
				}

				if (PlanePositionMarker.instance.deactivateFX)
				{
					ParticleSystem[] partSys = lastSpawned.GetComponentsInChildren<ParticleSystem>();

					foreach (ParticleSystem ps in partSys)
					{
						ps.Stop();
					}
				}
			}
		}
	}

	private GameObject getPlaneByLevel(int level)
	{
		// Wraps levels past the end of the array: with 3 planes, level 7 becomes 4 and then index
		// 1.
		while (level >= planes.Length)
		{
			level -= planes.Length;
		}

		return planes[level];
	}
   
    public GameObject 	__actualElement;
}
