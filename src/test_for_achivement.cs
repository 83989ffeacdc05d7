/*
 * Watches the Canvas on the same GameObject. Each time it turns from disabled to enabled, it asks
 * aTSAV to compute achievements and transmit scores, as the two flags allow.
 */
using UnityEngine;

public class test_for_achivement : MonoBehaviour {

    public bool testAchievements = true;
    public bool submitScore = true;
    public GoogleLeaderboard GL;

	private Canvas c;
	private bool old_state = false;
	private bool state = false;

	public autoTransmitScoresAV aTSAV;

    // Use this for initialization
    void Start () {
		c = this.gameObject.GetComponent<Canvas>();
    }
    
    // Update is called once per frame
    void Update () {
        
        if(c!=null)
		{
			state = c.enabled;
			// old_state holds last frame's value, so a canvas that stays enabled triggers only
			// once per opening.
			if(state && !(old_state))
			{
				if(testAchievements)
				aTSAV.computeAchievements();
				if(submitScore)
				aTSAV.transmitScores();
			}	
			old_state = state;
		}
    }
}
