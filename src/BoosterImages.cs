/*
 * Fills a fixed set of UI slots with the icon and remaining time of each active booster.
 * actualizeStates clears every slot, then passes each booster from BoosterManager to
 * setAbilityText. That method looks up the sprite and text for the modifier and writes them into
 * the next free slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterImages : MonoBehaviour {

	[System.Serializable]
	public class abilityInfo{
		public CharacterConfig.modifier typ;
		public Sprite image;
		public string Text;
	}
	public abilityInfo[] abilityInfos;

	[System.Serializable]
	public class abilityDisplay{
		public Text abilityText;
		public Image abilityImage;
	}
	public abilityDisplay[] abilityDisplays;

	public Text rolledBoosterTypeName;

	/// <summary>
	/// Index of the next free display slot; clearTexts resets it and each written booster advances
	/// it.
	/// </summary>
	int counter;

	public Sprite emptySprite;

	public void clearTexts(){
		foreach(abilityDisplay a in abilityDisplays){
			a.abilityImage.sprite = emptySprite;
			a.abilityText.text = string.Empty;
		}
		counter = 0;
	}

	public void actualizeStates(){
		clearTexts ();
		if (BoosterManager.instance.AllBoosters != null) {
			foreach (BoosterManager.booster b in BoosterManager.instance.AllBoosters.boosters) {
				setAbilityText (b.modifier, b.restTime);
			}
		}
	}

	/// <summary>
	/// With setTypeField true, only the rolled booster's name is set and no slot is used.
	/// </summary>
	public void setAbilityText(CharacterConfig.modifier ccm, float secoundsLeft, bool setTypeField = false){
		if (counter < abilityDisplays.Length) {
			if (secoundsLeft >= 0) {
				abilityInfo ai = getInfo (ccm);
				if (ai != null) {
					if (setTypeField) {
						if (rolledBoosterTypeName != null) {
							rolledBoosterTypeName.text = ai.Text;
						}
					} else {
						string Texter = string.Empty;
						int iSec = Mathf.RoundToInt (secoundsLeft);
						// Formats the time as minutes:seconds; for example, 125.4 rounds to 125,
						// which gives 2:05.
						Texter = Mathf.Floor (iSec / 60) + ":" + Mathf.Floor(iSec % 60).ToString("00");
						abilityDisplays [counter].abilityText.text = Texter;
						abilityDisplays [counter].abilityImage.sprite = ai.image;
						counter++;
					}
				}
			}
		}
	}

	abilityInfo getInfo(CharacterConfig.modifier ccm){
		int index = 0;
		foreach (abilityInfo ai in abilityInfos) {
			if (ccm == ai.typ) {
				return abilityInfos[index];
			}
			index++;
		}
		return null;
	}


}
