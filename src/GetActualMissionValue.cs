/*
 * Exposes the latest instance as a static handle so other code can set this value's Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetActualMissionValue : MonoBehaviour {
    public Text txt;
    public static GetActualMissionValue instance;

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

    public void setText(string str)
    {
        txt.text = str;
    }

}
