/*
 * Shows an enemy's health bar and spawns floating damage text, gated by a global settings flag
 * read once in Start. Start picks one of three modes: bar hidden until the first hit, bar always
 * shown, or everything off. setDamage then spawns a copy of goCombatText under the garbage
 * transform at the enemy's position, writes the formatted damage, plays a "dmg" or "crit" trigger,
 * and on the first hit reveals the bar when in hidden-until-hit mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class enemyManageHealthbarDamagetext : MonoBehaviour {
	public GameObject goSlider;
	public GameObject goCombatText;
    private bool goEnabled;

    Animator ctAnim;
    Text ctText;

    bool doEnableWhenDamage;
    public bool showHPbarOnlyWhenDamaged = true;
    public bool showDamageAtOnehit = true;

	// Use this for initialization
	void Start () 
    {
        // Without SettingsConfig.instance, goEnabled stays false, so the bar stays hidden and
        // setDamage does nothing.
        if (SettingsConfig.instance != null)
        {
            goEnabled = SettingsConfig.instance.__showHealthbarsAndDamage;
        }

        if (goEnabled && showHPbarOnlyWhenDamaged)
        {
            if (goSlider != null)
            {
                goSlider.SetActive(false);   
            }
            doEnableWhenDamage = true;
        }
        else if (goEnabled && !showHPbarOnlyWhenDamaged)
        {
            if (goSlider != null)
            {
                goSlider.SetActive(true);
            }
            doEnableWhenDamage = false;
        }
        else //!goEnabled
        {
            if (goSlider != null)
            {
                goSlider.SetActive(false);
            }
            doEnableWhenDamage = false;
        }
	}

    public void setDamage(double dmg, bool isKill, bool isCrit)
    {
        if (goEnabled)
        {
            // Cleared every call so a hit that spawns no text never reuses the text or animator
            // from an earlier hit.
            ctText = null;
            ctAnim = null;
            if (goCombatText != null)
            {
                // A killing blow shows text only when showDamageAtOnehit or isCrit is set; isKill
                // true with both false spawns nothing.
                if (!isKill || showDamageAtOnehit || isCrit)
                { 
                    GameObject go = GameObject.Instantiate(goCombatText);
                    // Parented with worldPositionStays false, then moved onto the enemy's world
                    // position.
                    go.transform.SetParent(GarbageTag.garbageTransform, false);

                    go.transform.position = this.gameObject.transform.position;
                    ctText = go.GetComponentInChildren<Text>();
                    ctAnim = go.GetComponentInChildren<Animator>();
                    go.SetActive(true);
                }
            }
            if (ctText != null)
            {
                ctText.text = df.instance.toString(dmg);
            }
            if (ctAnim != null)
            {
                if (!isCrit)
                {
                    ctAnim.SetTrigger("dmg");
                }
                else
                {
                    ctAnim.SetTrigger("crit");
                }
            }
            if (doEnableWhenDamage)
            {
                // One-shot: the flag is dropped so the bar is activated only on the first hit.
                doEnableWhenDamage = false;
                if (goSlider != null)
                {
                    goSlider.SetActive(true);
                }
            }
        }
    }
}
