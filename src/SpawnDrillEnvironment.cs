/*
 * Each frame maps the drill location level onto an entry of DrillEnvironments, wrapping past the
 * end, and when that index changes swaps the spawned prefab, fog colour and light colour to it,
 * while levelImage previews the following entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnDrillEnvironment : MonoBehaviour
{
	public GameObject __spawnedElement;
	public environment[] DrillEnvironments; 
	public Image levelImage;
	public Light mainLight;
	
	[System.Serializable]
	public class environment
	{
		public GameObject prefab;
		public Sprite preview;
		public Color fogColor = Color.white; 
		public Color lightColor= Color.white; 
	}
	
	
	public int __drillLevel= -1;
	/// <summary>
	/// Starting at -1 makes the first Update always spawn an environment.
	/// </summary>
	int drillLevelOld= -1;
	
	void Update()
	{
		if(DrillEnvironments.Length >0)
		{
			// Level 1 maps to index 0; with 3 environments, level 5 gives 4, wrapped to 1, and the
			// preview then shows index 2.
			__drillLevel = DrillStats.instance.__LocationLevel -1;
			if(__drillLevel < 0) __drillLevel=0;
			while(__drillLevel >= DrillEnvironments.Length)
			{
				__drillLevel-= DrillEnvironments.Length;
			}
			if(__drillLevel != drillLevelOld)
			{
				int id= __drillLevel;
				if(id>= DrillEnvironments.Length) id = DrillEnvironments.Length-1;
					
				drillLevelOld = __drillLevel;
				respawnElement(DrillEnvironments[id].prefab);
				RenderSettings.fogColor = DrillEnvironments[id].fogColor;
				mainLight.color = DrillEnvironments[id].lightColor;
				
				id++;
				if(id>= DrillEnvironments.Length) id = 0;
				levelImage.sprite = DrillEnvironments[id].preview;
			}
		}
	}
	
	public void respawnElement(GameObject go)
	{
		Destroy(__spawnedElement);
		__spawnedElement = Instantiate(go);
		
		__spawnedElement.transform.SetParent(this.gameObject.transform, false);
		__spawnedElement.transform.localPosition= Vector3.zero;
	}
}
