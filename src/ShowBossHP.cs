/*
 * Draws the current boss's health as a Scrollbar fill each frame, using whichever EnemyHealth was
 * last passed to setEnemyHealth through the static instance, and writes the number only during the
 * boss-fight state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowBossHP : MonoBehaviour {

	EnemyHealth eHealth;
	Scrollbar scroll;
	public static ShowBossHP instance;
	public Text bossHpValue;
	
	void Awake()
	{
		instance= this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	public void setEnemyHealth(EnemyHealth eh)
	{
		eHealth= eh;
	}
	
	// Use this for initialization
	void Start () 
	{
		scroll = gameObject.GetComponent<Scrollbar>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Pinning value to 0 anchors the handle at the start, so size reads as a fill from that
		// end.
		scroll.value = 0;

		if(eHealth != null)
		{
			scroll.size = (float)(eHealth.__healthPercentage);
		}
		else
		{
			scroll.size = 0;
		}

		if(bossHpValue!= null)
		{
			if(eHealth!= null)
			{
				if(GameStateManager.instance.gameState== GameStateManager.gState.bossFight)
				{
					bossHpValue.text = df.instance.toString(eHealth.__health);
				}
				else
				{
					bossHpValue.text= string.Empty;
				}
			}
			else
			{
				bossHpValue.text= string.Empty;
			}
		}
	}
}
