/*
 * Plays the attached particle system while the player's health fraction is at or below hpLimit and
 * stops it otherwise, checking each frame against the PlayerHealth.instance captured at Start.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class LowPlayerHealthParticleController : MonoBehaviour {

	private PlayerHealth ph;
	private ParticleSystem ps;
	private bool play, isPlaying;

	[Range(0, 1)]
	public float hpLimit = 0.3f;
	private float percentage = 1;

	void Start() {
		ps = gameObject.GetComponent<ParticleSystem>();
		ph = PlayerHealth.instance;
	}

	void Update() {
		if (ph != null) {

			percentage = (float)(ph.health / ph.maxHealth);

			if (percentage <= hpLimit)
				play = true;
			else
				play = false;

			// Play and Stop run only on a change of state, so a running effect is not restarted
			// every frame.
			if (ps.isPlaying == false && play == true)
				ps.Play();

			if (ps.isPlaying == true && play == false)
				ps.Stop();
		}
	}

}
