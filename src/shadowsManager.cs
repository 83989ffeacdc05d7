/*
 * Selects a shadow setting by index, stores it in PlayerPrefs and applies it to the configured
 * directional lights, updating a button label with an entry's quality text. Start clamps the
 * stored index to the array and applies it. changeShadowSetting cycles the index with wrap-around,
 * applies it and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class shadowsManager : MonoBehaviour {

    
    private int shadowSet;
    public string ButtonText = "SHADOWS    ";
    public Text ShadowButtonText;
    [System.Serializable]
    public class LightObject
    {
        public Light light;
        public string QualityText;
    }

    public LightObject[] DirectionalLightObject;

    private string keyShadow = "shadowLevel";
    public int __shadowConfigID = 0;

    private int maxConfigID;

    private void Start()
    {
        __shadowConfigID = PlayerPrefs.GetInt(keyShadow);
        // Highest valid index. With an empty array it is -1, and the two clamps below end at 0.
        maxConfigID = DirectionalLightObject.Length-1;
        if(__shadowConfigID>maxConfigID)
        {
            __shadowConfigID = maxConfigID;
        }
        if(__shadowConfigID<0)
        {
            __shadowConfigID = 0;
        }
        setShadows(__shadowConfigID);
    }

    /// <summary>
    /// Turns on only the light at index shadowLevel and switches every other light off; the label
    /// ends with that entry's QualityText.
    /// </summary>
    public void setShadows(int shadowLevel)
    {
        
        int localCounter = 0;
        
        if(DirectionalLightObject != null)
        {
            foreach(LightObject lobj in DirectionalLightObject)
            {
                if(shadowLevel != localCounter)
                {
                    lobj.light.enabled = false;
                }    
                else
                {
                    lobj.light.enabled = true;
                    if (ShadowButtonText != null)
                    {                                                                            
                        ShadowButtonText.text = ButtonText + lobj.QualityText;
                    }
                }    
                localCounter++;
            }
        }
    }


    public void changeShadowSetting()
    {
        
        __shadowConfigID++;
        // Wraps to 0 after the last entry. With three entries the index goes 0 -> 1 -> 2 -> 0.
        if (__shadowConfigID > maxConfigID)
            __shadowConfigID = 0;
        setShadows(__shadowConfigID);
        // Saved after applying, so Start restores it on the next launch.
        PlayerPrefs.SetInt(keyShadow, __shadowConfigID);
    }
}
