/*
 * Plays one of several AudioSources as background music and crossfades to the next one when a song
 * nears its end. A coroutine ticks every 0.1 s and counts songDuration down in real time. Once
 * less than fadeDuration remains, it starts the next source at zero volume. On each later tick the
 * new source rises and the old one falls by fadeSpeed, until the new one reaches maxVolume. With
 * loopSong on, the current song loops and no switch happens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class backgroundMusic : MonoBehaviour {



	public AudioSource[] _audioSources;

	public bool playRandomAtStart;
	public bool loopSong;
	bool loopSongShadowReload;
	int nrOfSources;
	AudioSource lastSource;
	AudioSource actualSource;

	int actualIndex;
	public bool testNext;

	public float songDuration;
	
	bool isFading;
 
	[SerializeField, Range(0.0f, 5.0f)]
	private float fadeDuration;
	[SerializeField, Range(0.0f, 1.0f)]
	public float maxVolume = 1;
 
	private float fadeSpeed;
	// Use this for initialization
	void Start () 
	{
		nrOfSources = _audioSources.Length;

		if (_audioSources != null) {
			foreach(AudioSource SOURCE in _audioSources){
				SOURCE.volume = 0;
			}
		} else {
			Debug.LogError("At least one audiosource have to be configured.");
		}

		loopSongShadowReload = loopSong;
		
		// One step per 0.1 s tick, so a fade lasts about fadeDuration: 2 s gives 0.05 per tick and
		// 20 ticks to reach full volume.
		fadeSpeed = 0.1f / fadeDuration;

		if (playRandomAtStart == true) {
			actualIndex = Random.Range(0, nrOfSources);
		} else {
			actualIndex = 0;
		}

		actualSource = _audioSources[actualIndex];
		lastSource = _audioSources[actualIndex];

		actualSource.volume = maxVolume;

		songDuration = _audioSources[actualIndex].clip.length;
		StartCoroutine(multimediaTimer ());
		actualSource.Play();
		if (loopSong == true) {
			actualSource.loop = true;
		}
	}

	IEnumerator multimediaTimer(){
		float now = Time.realtimeSinceStartup;
		float last = now;
		
		while (1 == 1) {
			now  = Time.realtimeSinceStartup;

			songDuration -= (now - last);


			if(loopSong == false){
			
				if(songDuration < fadeDuration){
				 nextListedSong();

					// songDuration now holds the new clip's length, so this catches clips shorter
					// than the fade.
					if(songDuration <= fadeDuration){
					Debug.LogWarning("An audioclip  is shorter than the fading time, this can cause strange sound behavior.");
					}
				}
			}else{
			 if(songDuration < 0){
				}
			}


			if (isFading == true) {
				if(loopSong == false && lastSource != actualSource){
				lastSource.volume -= fadeSpeed;
				}
				actualSource.volume += fadeSpeed;
 
				// If we've reached our goal, stop fading.
				if (actualSource.volume >= maxVolume - fadeSpeed) {
					if(loopSong == false){
					if(lastSource != actualSource){
					lastSource.volume = 0;
					lastSource.Stop();
					}
					loopSong = loopSongShadowReload;
					}
					actualSource.volume = maxVolume;
					fadeSpeed = 0.1f / fadeDuration;
					isFading = false;
				}
			}
			
			last = now;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void nextSong(){
		actualSource.loop = false;
		lastSource = actualSource;

		actualIndex++;
		if (actualIndex >= nrOfSources) {
			actualIndex = 0;
		}
		actualSource = _audioSources[actualIndex];
		actualSource.volume = 0;
		actualSource.Play();
		actualSource.loop = true;
		isFading = true;
		songDuration = actualSource.clip.length;
		// loopSong is cleared so the old source gets faded out and stopped; it is restored from
		// loopSongShadowReload when the fade completes.
		loopSong = false;
			
	}

	void replaySong(){
		lastSource = actualSource;

		actualSource = _audioSources[actualIndex];
		actualSource.volume = 0;
		actualSource.Play();

		isFading = true;
		songDuration = actualSource.clip.length;
			
	}

	void nextListedSong(){
		if (loopSong == true) {
			replaySong();
		} else {
			nextSong();
		}
	}

	
	void Update() 
	{
		// Inspector toggle: setting testNext skips to the next song once and then resets.
		if (testNext == true) {
			nextSong ();
			testNext = false;
		}
	}

	void OnDisable(){
		if (_audioSources != null) {
			foreach (AudioSource s in _audioSources) {
				s.Stop ();
			}
		}
		StopAllCoroutines ();
	}

	void OnEnable(){
		// Unity calls OnEnable before Start, when actualSource is still null. On later enables
		// this restarts the song and timer that OnDisable stopped.
		if (actualSource != null) {
			songDuration = actualSource.clip.length;	
			actualSource.Play();
			StartCoroutine (multimediaTimer ());
		}
	}


}
