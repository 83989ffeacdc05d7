/*
 * Drives Time.timeScale each frame from the pause flag multiplied by a smoothed slow-motion
 * factor. Callers queue slows with setTimeSlow. Update ages them by unscaled time, takes the
 * smallest active factor and eases toward it. CoundDownUnPause shows a 3-2-1 countdown in real
 * time before unpausing, and Pause cancels any countdown in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour
{
	[System.Serializable]
	public class timeSlowFactor
	{
		public float duration = 0;
		public float factor = 1f;
	}

	public bool paused = false;
	
	public static PauseScript instance;

	private float actualTimescale = 0;

	public float TimeslowLerpFactor = 1f;

	public Text countdownText;

	private float actualTimeslow = 1f;
	private float lerpedTimeslow = 1f;
	
	public List<timeSlowFactor> slows = new List<timeSlowFactor>();

	private bool __addTestScale;
	private timeSlowFactor testScale;

	void Awake()
	{
		// Only the first instance to wake is kept as the static reference.
		if (instance == null)
		{
			instance = this;
		}

		setCountdown("");
	}

	void Update()
	{
		// Order of time sclae changes is important and not arbitrary

		if (paused == false)
		{
			actualTimescale = 1;
		}
		else
		{
			actualTimescale = 0;
		}

		decrementAllTimeslowsDuration(Time.unscaledDeltaTime);

		actualTimeslow = getLowestTimeslowValue();

		// Eases rather than snaps: with TimeslowLerpFactor 1 and a 0.02 s frame, it closes 2% of
		// the gap each frame.
		lerpedTimeslow = Mathf.Lerp(lerpedTimeslow, actualTimeslow, TimeslowLerpFactor * Time.unscaledDeltaTime);

		actualTimescale = actualTimescale * lerpedTimeslow;

		setTimeScale(actualTimescale);

		if (__addTestScale)
		{
			__addTestScale = false;
			setTimeSlow(testScale.duration, testScale.factor);
		}
	}

	public void unPause()
	{
		paused = false;
	}

	public void CoundDownUnPause()
	{
		StartCoroutine(countDownUnpause());
	}

	public void Pause()
	{
		// Stops a running countdown so that it cannot unpause after a new pause.
		StopAllCoroutines();
		setCountdown("");
		paused = true;
	}

	private void setTimeScale(float timeScale)
	{
		Time.timeScale = timeScale;
	}

	private IEnumerator countDownUnpause()
	{
		// Uses realtime because timeScale is 0 while paused, so scaled time would not advance.
		float now = Time.realtimeSinceStartup;

		float target = now + 1f;
		
		setCountdown("3");
		
		while (now < target)
		{
			yield return null;
			now = Time.realtimeSinceStartup;
		}
		
		setCountdown("2");
		
		now = Time.realtimeSinceStartup;

		target = now + 1f;
		
		while (now < target)
		{
			yield return null;
			now = Time.realtimeSinceStartup;
		}
		
		setCountdown("1");
		
		now = Time.realtimeSinceStartup;

		target = now + 1f;
		
		while (now < target)
		{
			yield return null;
			now = Time.realtimeSinceStartup;
		}
		
		setCountdown("");

		unPause();
	}

	public void setCountdown(string text)
	{
		if (countdownText != null)
			countdownText.text = text;
	}

	public void setTimeSlow(float duration, float factor)
	{
		timeSlowFactor tsf = new timeSlowFactor();

		tsf.factor = factor;
		tsf.duration = duration;

		slows.Add(tsf);
	}

	public void decrementAllTimeslowsDuration(float delta)
	{
		if (slows.Count > 0)
		{
			// Walks backwards so that RemoveAt does not shift entries not yet visited; a slow is
			// dropped once its duration goes below zero.
			for (int i = slows.Count - 1; i >= 0; i--)
			{
				slows[i].duration -= delta;

				if (slows[i].duration < 0)
				{
					slows.RemoveAt(i);
				}
			}
		}
	}

	public float getLowestTimeslowValue()
	{
		// With factors 0.5 and 0.2 the result is 0.2; an empty list returns 1, which leaves time
		// unslowed.
		float lowestValue = 999f;

		if (slows.Count > 0)
		{
			for (int i = 0; i < slows.Count; i++)
			{
				if (slows[i].factor < lowestValue)
				{
					lowestValue = slows[i].factor;
				}
			}

			return lowestValue;
		}

		return 1f;
	}
}
