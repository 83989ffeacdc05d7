/*
 * Challenge counter: addChVal raises progress by the given amount, then recomputes the percentage,
 * passing reward callbacks that do nothing.
 */
using UnityEngine;

public class Mission_collectIngameKeys : challengeImplementation
{
	public static Mission_collectIngameKeys instance;

	private void reward()
	{
	}

	private void manualReward()
	{
	}

	public void addChVal(float val)
	{
		increase(val);
		calculatePercentage(new challengeImplementation.reward(reward), new challengeImplementation.manualReward(manualReward));
	}

	/// <summary>
	/// Returns false without counting when no instance is awake.
	/// </summary>
	public static bool Static_addChVal(float val)
	{
		if (instance != null)
		{
			instance.addChVal(val);
			return true;
		}
		return false;
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
