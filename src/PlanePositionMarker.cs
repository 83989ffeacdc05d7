/*
 * Marks where the plane preview appears and how it is set up. PlaneList reads its flags and hands
 * the spawned object back through setSpawnedElement, which destroys any previous element and shows
 * the new plane's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanePositionMarker : MonoBehaviour
{
	public static PlanePositionMarker instance;

	public GameObject __spawnedElement;

	public bool deactivateAnimations;
	public bool deactivateFX;
	public bool deactivateShoot;

	[Range(0f,10f)]
	public float spawnScale = 1f;

	public bool allowRespawn = false;
	public Text planeNameValue;

	public void setSpawnedElement(GameObject go)
	{
		if (go != null)
		{
			if (__spawnedElement != null)
			{
				Destroy(__spawnedElement);
			}

			__spawnedElement = go;
			
			PlaneConfiguration pconf = go.GetComponent<PlaneConfiguration>();

			if (pconf != null && planeNameValue != null)
			{
				planeNameValue.text = pconf.planeName;
			}
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Requires PlaneList.instance to exist already.
		PlaneList.instance.actualizePlane();
	}

	void OnDestroy()
	{
		instance = null;
	}
}
