/*
 * Sets the static play mode from the inspector preset on Awake. The automatic preset leaves the
 * current mode untouched, and events can switch the mode later.
 */
using UnityEngine;

public class GameTypeManager : MonoBehaviour {
    public enum gameType{normal, automatic, highscoreMode};
    public static gameType mode;
    public gameType GameTypePreset;
	// Use this for initialization
	void Awake () {
        if(GameTypePreset!=gameType.automatic){
            mode = GameTypePreset;
        }
	}

    // called from events
    public void setNormalMode(){
        mode = gameType.normal;
    }
    public void setHighscoreMode(){
        mode = gameType.highscoreMode;
    }
}
