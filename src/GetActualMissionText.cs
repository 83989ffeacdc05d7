/*
 * Exposes the latest instance as a static handle so other code can set this Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetActualMissionText : MonoBehaviour
{
    public Text txt;
    public static GetActualMissionText instance;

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
