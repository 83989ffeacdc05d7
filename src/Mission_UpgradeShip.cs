/*
 * Routes progress values into one challenge through a static entry that forwards them to the
 * instance registered in Awake.
 */
using UnityEngine;

public class Mission_UpgradeShip : challengeImplementation
{
	public static Mission_UpgradeShip instance;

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
		// False means no instance exists and the value is dropped.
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
