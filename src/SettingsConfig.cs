/*
 * Keeps a display flag for healthbars and damage in step with SecurePlayerPrefs: Start and every
 * later scene load both rerun load, through a sceneLoaded subscription added in Awake and removed
 * in OnDestroy.
 */
using UnityEngine;

public class SettingsConfig : MonoBehaviour
{

	public bool __showHealthbarsAndDamage;
	string showHealthbarsAndDamageKey= "showHPbarDmg";
	public bool standardShowHealthbarsAndDamage= true;
	
	
	public static SettingsConfig instance;
	
	void Awake()
	{
		instance = this;
		
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLoad;
	}
	void Start()
	{
		load();
	}
	void OnDestroy()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLoad;
	}
	void OnLoad(UnityEngine.SceneManagement.Scene s, UnityEngine.SceneManagement.LoadSceneMode l)
	{
		load();
	}
	
	void load()
	{
		// A missing key is seeded with the default, so every later read finds a stored value.
		if(SecurePlayerPrefs.HasKey(showHealthbarsAndDamageKey))		__showHealthbarsAndDamage = SecurePlayerPrefs.GetBool(showHealthbarsAndDamageKey);
		else
		{
			__showHealthbarsAndDamage = standardShowHealthbarsAndDamage;
			SecurePlayerPrefs.SetBool(showHealthbarsAndDamageKey, standardShowHealthbarsAndDamage);
		}
	}
}
