/*
 * respawnElement destroys the previously spawned object and places a new instance of the given
 * prefab as this object's child at its local origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnDrillUpgradeElement : MonoBehaviour
{
	public GameObject __spawnedElement;
	
	public void respawnElement(GameObject go)
	{
		
		Destroy(__spawnedElement);
		__spawnedElement = Instantiate(go);
		
		__spawnedElement.transform.SetParent(this.gameObject.transform, false);
		__spawnedElement.transform.localPosition= Vector3.zero;
	}
}
