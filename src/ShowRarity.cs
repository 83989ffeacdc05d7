/*
 * Shows a character's rarity by copying the matching label's text into RarityValue and lighting a
 * growing row of stars, reached through the static instance while this object exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowRarity : MonoBehaviour 
{
	public GameObject starCommon;
	public GameObject starSeldom;
	public GameObject starLegendary;
	public GameObject starEpic;
	
	public Text CommonText;
	public Text SeldomText;
	public Text LegendaryText;
	public Text EpicText;
	
	public Text RarityValue;
	
	public static ShowRarity instance;
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	/// <summary>
	/// Stars add up: normal lights one, seldom two, epic three and legendary all four; the third
	/// star switched on for epic is starLegendary and the fourth is starEpic. Any other charType
	/// leaves the display unchanged.
	/// </summary>
	public void setSeldomDisplay(CharacterConfig.charType ct)
	{
		if(ct == CharacterConfig.charType.normal)
		{
			RarityValue.text = CommonText.text;
			
			starCommon.SetActive(true);
			starSeldom.SetActive(false);
			starLegendary.SetActive(false);
			starEpic.SetActive(false);
		}
		if(ct == CharacterConfig.charType.seldom)
		{
			RarityValue.text = SeldomText.text;
			
			starCommon.SetActive(true);
			starSeldom.SetActive(true);
			starLegendary.SetActive(false);
			starEpic.SetActive(false);
		}
		if(ct == CharacterConfig.charType.epic)
		{
			RarityValue.text = EpicText.text;
			
			starCommon.SetActive(true);
			starSeldom.SetActive(true);
			starLegendary.SetActive(true);
			starEpic.SetActive(false);
		}
		if(ct == CharacterConfig.charType.legendary)
		{
			RarityValue.text = LegendaryText.text;
			
			starCommon.SetActive(true);
			starSeldom.SetActive(true);
			starLegendary.SetActive(true);
			starEpic.SetActive(true);
		}
	}
}
