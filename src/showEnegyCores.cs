/*
 * Each frame shows the last loaded energy core count, or, with showCalculation set, that count as
 * a percentage at 5 per core.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class showEnegyCores : MonoBehaviour {

    public bool showCalculation;

    Text display;
    string calc;

    public string prefix = string.Empty;
    public string postfix = string.Empty;

    void Start()
    {
        display = gameObject.GetComponent<Text>();
    }

    void Update()
    {
        if (!showCalculation)
        {
            display.text = prefix + EnergyCoreBank.getLastLoadedCores().ToString() + postfix;
        }
        else
        {            
            int v = EnergyCoreBank.getLastLoadedCores();
            // Five percent per core matches the 0.05 per core damage factor in spawnShots, so 4
            // cores display as 20%.
            calc = (v * 5).ToString()+"%";
            display.text = prefix + calc + postfix;
        }
    }
}
