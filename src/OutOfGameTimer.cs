/*
 * Tracks the seconds since a saved reset moment that persists across sessions. Awake reads the
 * timestamp stored under timeKey and derives the elapsed seconds from the clock. A coroutine then
 * adds one for each real second. reset saves the current time and returns the count reached so
 * far.
 */
using UnityEngine;
using System.Collections;
using System;

public class OutOfGameTimer : MonoBehaviour
{
    public string timeKey = "outOfGameTimer1";

	private DateTime currentDate;

	private DateTime oldDate;
	
	public double timeSinceReset = 0;

	private void Awake()
	{
		currentDate = System.DateTime.Now;

		DateTime dt;

		if (SecurePlayerPrefs.HasKey(timeKey))
		{
			// The value is stored as DateTime.ToBinary text; a timestamp saved 90 s ago yields 90.
			long temp = Convert.ToInt64(SecurePlayerPrefs.GetString(timeKey));

			dt = DateTime.FromBinary(temp);
		}
		else
		{
			reset();
			
			dt = System.DateTime.Now;
		}
		
		TimeSpan difference = currentDate.Subtract(dt);

		timeSinceReset = difference.TotalSeconds;

		StartCoroutine(sTick());
	}

	private IEnumerator sTick()
	{
		while (true)
		{
			yield return new WaitForSecondsRealtime(1);
			
			timeSinceReset++;
		}
	}

	public double getSecondsSinceReset()
	{
		return timeSinceReset;
	}

	public double reset()
	{
		double result = timeSinceReset;
		
		SecurePlayerPrefs.SetString(timeKey, System.DateTime.Now.ToBinary().ToString());
		
		timeSinceReset = 0;

		return result;
	}
}
