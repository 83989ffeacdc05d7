/*
 * Fills a fixed row of display slots with an icon and a "+level text" line for each player
 * ability, looking up each modifier in abilityInfos. clearTexts empties every slot and resets the
 * slot counter. setAbilityText fills the next free slot, so a refresh needs clearTexts first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityImages : MonoBehaviour
{
    [System.Serializable]
    public class abilityInfo
    {
        public CharacterConfig.modifier typ;
        public Sprite image;
        public string Text;        
    }

    [System.Serializable]
    public class abilityDisplay
    {
        public Text abilityText;
        public Image abilityImage;
    }
    public abilityInfo[] abilityInfos;
    public abilityDisplay[] abilityDisplays;

    /// <summary>
    /// Next free slot in abilityDisplays. Only clearTexts resets it.
    /// </summary>
    private int counter = 0;
    public Sprite emptySprite;

    public void clearTexts()
    {
        foreach(abilityDisplay adp in abilityDisplays)
        {
            adp.abilityImage.sprite = emptySprite;
            adp.abilityText.text = string.Empty;
        }
        counter = 0;
    }


    public void setAbilityText(int level, CharacterConfig.modifier ccm)
    {
        if (counter < abilityDisplays.Length)
        {
            abilityInfo ai = getInfo(ccm);
            if (ai != null)
            {
                // For example, level 3 with Text "SPEED" shows "+3 SPEED".
                abilityDisplays[counter].abilityText.text = "+" + level.ToString() + " " + ai.Text;
                abilityDisplays[counter].abilityImage.sprite = ai.image;
                counter++;
            }
            else
            {
                // An unconfigured modifier takes no slot, so later abilities still fill
                // consecutive slots.
                Debug.LogWarning("Ability is not configured for display: "+ccm.ToString());
            }
        }
        else
        {
            Debug.LogWarning("Not enough display-slots to show the player ability: " + ccm.ToString());
        }
    }

    /// <summary>
    /// The first match wins if abilityInfos lists the same modifier twice. Returns null when
    /// nothing matches.
    /// </summary>
    private abilityInfo getInfo(CharacterConfig.modifier ccm)
    {
        int localCounter = 0;
        foreach(abilityInfo ai in abilityInfos)
        {
            if (ccm == ai.typ)
            {
                return abilityInfos[localCounter];
            }
            else
            {
                localCounter++;
            }
        }
        return null;
    }

}
