/*
 * On Start, copies the text of one randomly picked baseTexts entry into targetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomTextScript : MonoBehaviour
{

    public Text[] baseTexts;
    public Text targetText;
    private void Start()
    {
        selectRandomText();
    }

    private void selectRandomText()
    {
        int length = baseTexts.Length;
        // The int Range excludes the maximum, so indexes run from 0 to length-1.
        int randomNumber = Random.Range(0, length);
        targetText.text = baseTexts[randomNumber].text;
    }

}
