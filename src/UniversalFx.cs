/*
 * Bundles optional effects behind playUFX and stopUFX: animator trigger and bool, spawning an fx
 * prefab, a particle system, audio, and a screen shake. Any part whose reference or name is empty
 * is skipped. Trigger and collision callbacks call playUFX according to PlayOn, filtered by tag.
 * Separately, every enter and exit event starts or stops the linked particles and audio. Enter and
 * exit events can also destroy or deactivate objects.
 */
using UnityEngine;

public class UniversalFx : MonoBehaviour {

	[System.Serializable]
	public class fx_config {
		[Tooltip ("Spawn target is used for spawnFxPrefab. (optional)")]
		public GameObject FXspawnTarget;
		[Tooltip ("On 'playUFX()': spawn an Gameobject/Prefab with an Fx. (optional)")]
		public GameObject spawnFxPrefab;

		[Tooltip ("On 'playUFX()': play a particle System. (optional)")]
		public ParticleSystem particlePlay;
		/// <summary>
		/// When set, every trigger or collision enter plays the particle system and every exit
		/// stops it, ignoring PlayOn and the tag filter.
		/// </summary>
		public bool linkEnterExitColliderTriggerToParticlePlay;
		/// <summary>
		/// When set, Play is skipped while the system is already playing, so repeated calls do not
		/// restart it.
		/// </summary>
		public bool dontRestartParticlePlay = true;
	}
	[Tooltip ("On 'playUFX()': spawn an FX-object or play a ParticleSystem (optional)")]
	public fx_config fxConfig;

	[System.Serializable]
	public class anim_config {
		/// <summary>
		/// playBool is set true by playUFX and false by stopUFX; the triggers are sent only when
		/// their names are not empty.
		/// </summary>
		public Animator anim;
		public string startTrigger;
		public string stopTrigger;
		public string playBool;
	}
	[Tooltip ("On 'playUFX()': where to play an Animation with which trigger? (optional)")]
	public anim_config animatorConfig;

	[System.Serializable]
	public class a_config {
		[Tooltip ("Spawn target is used for spawnClip. (optional)")]
		public GameObject AudioSpawnTarget;
		[Tooltip ("On 'playUFX()': spawn an AudioClip. (optional)")]
		public AudioClip spawnClip;
		[Tooltip ("On 'playUFX()': play an AudioSource. (optional)")]
		public AudioSource playAudio;
		[Tooltip("ATTENTION: Auto mode works INDEPENDANT from \n 'playUFX()' and \n useTriggerEnter \n useTriggerStay \n useTriggerExit etc.")]
		public bool linkEnterExitColliderTriggerToPlayAudio;
		public bool dontRestartPlayAudio = true;
	}
	[Tooltip ("On 'playUFX()': spawn an AudioClip or play a AudioSource (optional)")]
	public a_config audioConfig;

	[System.Serializable]
	public class ss_config {
		[Tooltip ("On 'playUFX()': execute screen-shake? (optional)")]
		public bool doScreenShake = false;
		[Tooltip("true: the original settings from the shake-script are used. false: the settings here overwrite the original shake-settings.")]
		public bool useOriginalShakeSettings = false;
		[Tooltip ("On 'playUFX()': what is the shake-curve? (optional)")]
		public FollowAndShake.screenShakeConfig shakeCurve;
	}
	[Tooltip("On 'playUFX()': execute a screen shake.\nATTENTION: external dependencies for a shake script!")]
	public ss_config screenShake;

	[System.Serializable]
	public class tc_config {
		[Tooltip("Filter for Collider/Trigger for this Tag. Leave empty for no filter.")]
		public string tagFilter = string.Empty;

		[Tooltip("Execute 'playUFX()' on trigger enter?")]
		public bool TriggerEnter;
		[Tooltip("Execute 'playUFX()' on trigger stay?")]
		public bool TriggerStay;
		[Tooltip("Execute 'playUFX()' on trigger exit?")]
		public bool TriggerExit;
		[Tooltip("Execute 'playUFX()' on collider enter?")]
		public bool CollisionEnter;
		[Tooltip("Execute 'playUFX()' on collider stay?")]
		public bool CollisionStay;
		[Tooltip("Execute 'playUFX()' on collider exit?")]
		public bool CollisionExit;
	}
	[Tooltip("Execute 'playUFX()' from trigger- or collider- enter/stay/exit.")]
	public tc_config PlayOn;

	[System.Serializable]
	public class dest_config {
		/// <summary>
		/// otherObject destroys the object that was hit, and destroyObject is destroyed as well
		/// when set; both can happen on one event. Stay events have no flags here.
		/// </summary>
		public bool otherObject;
		public GameObject destroyObject;

		public bool onTriggerEnter;
		public bool onTriggerExit;
		public bool onColliderEnter;
		public bool onColliderExit;
	}
	[Tooltip("Destroy a gameobject from trigger- or collider- enter or exit.(optional)")]
	public dest_config destroyEvent;

	[System.Serializable]
	public class deact_config {
		public bool otherObject;
		public GameObject deactObject;

		public bool onTriggerEnter;
		public bool onTriggerExit;
		public bool onColliderEnter;
		public bool onColliderExit;
	}
	[Tooltip("Deactivate a gameobject from trigger- or collider- enter or exit.(optional)")]
	public deact_config deactivateEvent;

	[Tooltip("Test execute 'playUFX()'. \nThe 'playUFX()'-function can also be called from a button.")]
	public bool __test;

	public void playUFX() {
		if (animatorConfig.anim != null) {
			if (!string.IsNullOrEmpty (animatorConfig.startTrigger)) {
				animatorConfig.anim.SetTrigger (animatorConfig.startTrigger);
			}
			if (!string.IsNullOrEmpty (animatorConfig.playBool)) {
				animatorConfig.anim.SetBool (animatorConfig.playBool, true);
			}
		}

		if (fxConfig.spawnFxPrefab != null) {
			if (fxConfig.FXspawnTarget != null) {
				// The instance gets no parent and keeps the prefab's own rotation; only its
				// position is taken from the target.
				GameObject ob = GameObject.Instantiate (fxConfig.spawnFxPrefab);
				ob.transform.position = fxConfig.FXspawnTarget.transform.position;
			} else {
				Debug.LogWarning ("A spawn target (Gameobject in scene) is needed to spaw the fx-prefab.");
			}
		}
		if (fxConfig.particlePlay != null) {
			if (fxConfig.dontRestartParticlePlay) {
				if (!fxConfig.particlePlay.isPlaying) {
					fxConfig.particlePlay.Play ();
				} else {
					
				}
			} else {
				fxConfig.particlePlay.Play ();
			}
		}

		if (audioConfig.spawnClip != null) {
			if (audioConfig.AudioSpawnTarget != null) {
				// PlayClipAtPoint plays a one-shot clip at a point; without a target, the point is
				// the world origin.
				AudioSource.PlayClipAtPoint (audioConfig.spawnClip, audioConfig.AudioSpawnTarget.transform.position);
			} else {
				AudioSource.PlayClipAtPoint (audioConfig.spawnClip, Vector3.zero);
			}
		}

		if (audioConfig.playAudio != null) {
			if (audioConfig.dontRestartPlayAudio) {
				if (!audioConfig.playAudio.isPlaying) {
					audioConfig.playAudio.Play ();
				} else {

				}
			} else {
				audioConfig.playAudio.Play ();
			}
		}
		if (screenShake.doScreenShake) {
			if (FollowAndShake.instance != null) {
				if (screenShake.useOriginalShakeSettings) {
					FollowAndShake.instance.startShake ();
				} else {
					FollowAndShake.instance.startShake (screenShake.shakeCurve);
				}
			} else {
				Debug.LogWarning ("There is no 'FollowAndShake' - available in the scene to play a screen shake.");
			}
		}
	}

	/// <summary>
	/// Objects spawned by playUFX and one-shot clips are not undone; the shake is stopped only when
	/// doScreenShake is set.
	/// </summary>
	public void stopUFX() {
		if (animatorConfig.anim != null) {
			if (!string.IsNullOrEmpty (animatorConfig.stopTrigger)) {
				animatorConfig.anim.SetTrigger (animatorConfig.stopTrigger);
			}
			if (!string.IsNullOrEmpty (animatorConfig.playBool)) {
				animatorConfig.anim.SetBool (animatorConfig.playBool, false);
			}
		}
		if (fxConfig.particlePlay != null) {
			fxConfig.particlePlay.Stop ();
		}
		if (audioConfig.playAudio != null) {
			audioConfig.playAudio.Stop ();
		}
		if (screenShake.doScreenShake) {
			if (FollowAndShake.instance != null) {
				FollowAndShake.instance.stopShake ();
			}
		}
	}

	/// <summary>
	/// Enter order: optional playUFX, linked particles and audio, then destroy, then deactivate.
	/// Unity delays Destroy until the end of the frame, so the deactivate step still reaches the
	/// same object.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (PlayOn.TriggerEnter) {
			if (testForTag (other.gameObject)) {
				playUFX ();
			}
		}
		particlePlayAuto (true);
		playAudioAuto (true);
		if (destroyEvent.onTriggerEnter && testForTag (other.gameObject)) {
			if (destroyEvent.otherObject) {
				Destroy (other.gameObject);
			}
			if (destroyEvent.destroyObject != null) {
				Destroy (destroyEvent.destroyObject);
			}
		}
		if (deactivateEvent.onTriggerEnter) {
			if (testForTag (other.gameObject)) {
				if (deactivateEvent.otherObject) {
					other.gameObject.SetActive (false);
				}
				if (deactivateEvent.deactObject != null) {
					deactivateEvent.deactObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Stay fires on every physics step while overlapping, so playUFX repeats: the dontRestart
	/// flags keep particles and audio running, but animator triggers, prefab spawns and one-shot
	/// clips repeat each time.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if (PlayOn.TriggerStay) {
			if (testForTag (other.gameObject)) {
				playUFX ();
			}
		}
	}

	/// <summary>
	/// Mirrors OnTriggerEnter, but stops the linked particles and audio.
	/// </summary>
	void OnTriggerExit(Collider other) {
		if (PlayOn.TriggerExit) {
			if (testForTag (other.gameObject)) {
				playUFX ();
			}
		}
		particlePlayAuto (false);
		playAudioAuto (false);
		if (destroyEvent.onTriggerExit && testForTag (other.gameObject)) {
			if (destroyEvent.otherObject) {
				Destroy (other.gameObject);
			}
			if (destroyEvent.destroyObject != null) {
				Destroy (destroyEvent.destroyObject);
			}
		}
		if (deactivateEvent.onTriggerExit) {
			if (testForTag (other.gameObject)) {
				if (deactivateEvent.otherObject) {
					other.gameObject.SetActive (false);
				}
				if (deactivateEvent.deactObject != null) {
					deactivateEvent.deactObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Same steps as the trigger version, using the object of the collision.
	/// </summary>
	void OnCollisionEnter(Collision collisionInfo) {
		if (PlayOn.CollisionEnter) {
			if (testForTag (collisionInfo.gameObject)) {
				playUFX ();
			}
		}
		particlePlayAuto (true);
		playAudioAuto (true);
		if (destroyEvent.onColliderEnter && testForTag (collisionInfo.gameObject)) {
			if (destroyEvent.otherObject) {
				Destroy (collisionInfo.gameObject);
			}
			if (destroyEvent.destroyObject != null) {
				Destroy (destroyEvent.destroyObject);
			}
		}
		if (deactivateEvent.onColliderEnter) {
			if (testForTag (collisionInfo.gameObject)) {
				if (deactivateEvent.otherObject) {
					collisionInfo.gameObject.SetActive (false);
				}
				if (deactivateEvent.deactObject != null) {
					deactivateEvent.deactObject.SetActive (false);
				}
			}
		}
	}

	void OnCollisionStay(Collision collisionInfo) {
		if (PlayOn.CollisionStay) {
			if (testForTag (collisionInfo.gameObject)) {
				playUFX ();
			}
		}
	}

	void OnCollisionExit(Collision collisionInfo) {
		if (PlayOn.CollisionExit) {
			if (testForTag (collisionInfo.gameObject)) {
				playUFX ();
			}
		}
		particlePlayAuto (false);
		playAudioAuto (false);
		if (destroyEvent.onColliderExit && testForTag (collisionInfo.gameObject)) {
			if (destroyEvent.otherObject) {
				Destroy (collisionInfo.gameObject);
			}
			if (destroyEvent.destroyObject != null) {
				Destroy (destroyEvent.destroyObject);
			}
		}
		if (deactivateEvent.onColliderExit) {
			if (testForTag (collisionInfo.gameObject)) {
				if (deactivateEvent.otherObject) {
					collisionInfo.gameObject.SetActive (false);
				}
				if (deactivateEvent.deactObject != null) {
					deactivateEvent.deactObject.SetActive (false);
				}
			}
		}
	}

	bool testForTag(GameObject other) {
		// A null or empty filter accepts every object.
		if (string.IsNullOrEmpty (PlayOn.tagFilter)) {
			return true;
		} else {
			if (string.Equals(PlayOn.tagFilter, other.tag)) {
				return true;
			} else {
				return false;
			}
		}
	}

	void particlePlayAuto(bool enable) {
		// enable true plays, respecting dontRestartParticlePlay; false stops the system.
		if (fxConfig.linkEnterExitColliderTriggerToParticlePlay) {
			if (fxConfig.particlePlay != null) {
				if (enable) {
					if (fxConfig.dontRestartParticlePlay) {
						if (!fxConfig.particlePlay.isPlaying) {
							fxConfig.particlePlay.Play ();
						} else {
							
						}
					} else {
						fxConfig.particlePlay.Play ();
					}
				} else {
					fxConfig.particlePlay.Stop ();
				}
			}
		}
	}

	void playAudioAuto(bool enable) {
		// enable true plays, respecting dontRestartPlayAudio; false stops the source.
		if (audioConfig.linkEnterExitColliderTriggerToPlayAudio) {
			if (audioConfig.playAudio != null) {
				if (enable) {

					if (audioConfig.dontRestartPlayAudio) {
						if (!audioConfig.playAudio.isPlaying) {
							audioConfig.playAudio.Play ();
						} else {

						}
					} else {
						audioConfig.playAudio.Play ();
					}
				} else {
					audioConfig.playAudio.Stop ();
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (__test) {
			__test = false;
			playUFX ();
		}
	}
}
