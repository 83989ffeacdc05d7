/*
 * Binds a UI Toggle to a boolean kept in SecurePlayerPrefs under key: Start loads it, seeding the
 * default when absent, then sets the toggle and label, and setToggle saves each new state and
 * refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Toggle))]

public class SettingsToggle : MonoBehaviour {

	public string key= "specificKey";
	public bool standardState;
	public bool actualState;
	Toggle t;
	public Text text;
	public string onText= "on";
	public string offText= "off";
	
	void Start () 
	{
		load();
		t = gameObject.GetComponent<Toggle>();
		t.isOn= actualState;
		setText();
	}
	
	void load()
	{
		if(SecurePlayerPrefs.HasKey(key))	actualState = SecurePlayerPrefs.GetBool(key);
		else
		{
			actualState = standardState;
			SecurePlayerPrefs.SetBool(key, standardState);
		}
	}
	
	public void setToggle(bool state)
	{
		SecurePlayerPrefs.SetBool(key, state);
		actualState= state;
		
		setText();
	}
	
	void setText()
	{
		// Without a label assigned, only the stored value changes.
		if(text!= null)
		{
			if( actualState)
			{
				text.text= onText;
			}
			else
			{
				text.text= offText;
			}
		}
	}
}
