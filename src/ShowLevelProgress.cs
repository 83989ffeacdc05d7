using UnityEngine;
using UnityEngine.UI;

public class ShowLevelProgress : MonoBehaviour 
{
	LevelTimer lt;
	Scrollbar scroll;
		
	// Use this for initialization
	void Start () 
	{
		lt= LevelTimer.instance;
		scroll = gameObject.GetComponent<Scrollbar>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		scroll.value = 0;
		scroll.size = lt.__Percentage;
	}
}
