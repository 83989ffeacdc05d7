/*
 * Every frame, copies this Text's content into GetActualMissionText when an instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetActualMissionText : MonoBehaviour {

	public Text txt;

	void Update()
	{
		if (GetActualMissionText.instance != null) 
		{
			GetActualMissionText.instance.setText (txt.text);
		}
	}
}
