/*
 * Each frame writes the coins earned so far in the level, taken from levelCoinCounter.instance,
 * into the attached Text between prefix and postfix.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class showEarnedMoney : MonoBehaviour {


    Text display;
    public string prefix="$"; 
    public string postfix=string.Empty;
    
	void Start () {
        display = gameObject.GetComponent<Text>();
    }
	
	void Update () {
        display.text = prefix + df.instance.toString( levelCoinCounter.instance.__coinsEarned) + postfix;
    }
}
