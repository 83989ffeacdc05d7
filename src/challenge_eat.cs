/*
 * Adds incoming values to this challenge's progress through a static call that reaches the live
 * instance set in Awake.
 */
using UnityEngine;

public class challenge_eat : challengeImplementation
{
	public static challenge_eat instance;

	void reward()
	{
	}

    void manualReward()
    {
    }

	public void addChVal(float val)
	{
		increase(val);
		calculatePercentage(reward, manualReward);
	}

	public static bool Static_addChVal(float val)
	{

		if(instance!=null)
		{
			instance.addChVal (val);
			return true;
		}
		// No live instance means the value is ignored and the caller gets false.
		return false;

	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
