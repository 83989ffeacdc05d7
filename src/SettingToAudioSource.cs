/*
 * On start, enables or disables the AudioSource from the saved musicEnabled setting, and falls
 * back to standardOn when nothing is saved.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.AI;

public class SettingToAudioSource : MonoBehaviour {

	public AudioSource audio;
	private bool loaded = true;
	public bool standardOn = true;

	void Start () 
	{
		//Settings may be saved in playerprefs
		if (SecurePlayerPrefs.HasKey ("musicEnabled")) 
		{
			loaded = SecurePlayerPrefs.GetBool ("musicEnabled");
			audio.enabled = loaded;
		} 
		else 
		{
			audio.enabled = standardOn;
		}
	}
}
