/*
 * Replaces the lottery display's character: spawn destroys any old instance, instantiates the
 * prefab under this object and copies headBaseTransform's position, rotation and local scale onto
 * it.
 */
using UnityEngine;

public class SpawnLotteryPlayer : MonoBehaviour
{
	public Transform headBaseTransform;
	
	public static SpawnLotteryPlayer instance;
	
	GameObject __spawnedElement;
	
	void Awake()
	{
		instance= this;
	}
	
	public void spawn(GameObject go)
	{
		if(__spawnedElement!= null)
			Destroy(__spawnedElement);
		
		__spawnedElement = Instantiate(go);
		
		__spawnedElement.transform.SetParent(this.gameObject.transform, false);
		// This position is overwritten below by headBaseTransform's, which decides where the
		// character ends up.
		__spawnedElement.transform.position= this.gameObject.transform.position;
		
		CharacterConfig cConfig = __spawnedElement.GetComponent<CharacterConfig>();
		

		__spawnedElement.transform.position = headBaseTransform.position;
		__spawnedElement.transform.rotation = headBaseTransform.rotation;
		
		__spawnedElement.transform.localScale = this.headBaseTransform.transform.localScale;
	}
}
