/*
 * Shows the level's headhunter coins between prefix and postfix, or an empty string while they are
 * below 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowHeadhuntedMoney : MonoBehaviour 
{
	public Text headHunterValue;
	public string prefix="(Headhunted $";
	public string postfix=")";
	
	
	void Start () 
	{
		// Visibility is decided once here, so if coins reach 1 later the text object stays hidden
		// while Update keeps writing to it.
		if(levelCoinCounter.instance.__headHunterCoins < 1)
		{
			headHunterValue.gameObject.SetActive(false);
		}
		else
		{
			headHunterValue.gameObject.SetActive(true);
		}
	}
	
	void Update () 
	{
		if(levelCoinCounter.instance.__headHunterCoins >= 1)
		{
			headHunterValue.text= prefix + df.instance.toString(levelCoinCounter.instance.__headHunterCoins)+ postfix;
		}
		else
		{
			headHunterValue.text= string.Empty;
		}
	}
}
