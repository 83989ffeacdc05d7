/*
 * Every frame, copies this Text's content into GetActualMissionValue when an instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetActualMissionValue : MonoBehaviour {
	public Text txt;
	void Update()
	{
		if (GetActualMissionValue.instance != null) 
		{
			GetActualMissionValue.instance.setText (txt.text);
		}
	}
}
