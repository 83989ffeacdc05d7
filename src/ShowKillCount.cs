/*
 * Each frame writes one of three LevelKillCounter values into the attached Text, chosen by show:
 * kills earned, the current maximum, or the old maximum.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]

public class ShowKillCount : MonoBehaviour 
{

	Text t;
	
	public enum showMode{actualValue, actualMax, oldMax};
	public showMode show;
	
	void Start () 
	{
		t = gameObject.GetComponent<Text>();
	}

	void Update()
	{
		if(show == showMode.actualMax)
		{
			t.text = LevelKillCounter.getKillsMax().ToString();
		}
		if(show == showMode.actualValue)
		{
			t.text = LevelKillCounter.getKillsEarned().ToString();
		}	
		if(show == showMode.oldMax)
		{
			t.text = LevelKillCounter.getKillsOldMax().ToString();
		}	
	}
}
