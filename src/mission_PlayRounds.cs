/*
 * A play-rounds challenge whose addChVal passes progress to the inherited increase, then calls
 * calculatePercentage with two empty reward delegates.
 */
using UnityEngine;

public class Mission_PlayRounds : challengeImplementation 
{
    public static Mission_PlayRounds instance;

    public Mission_PlayRounds()
    {
    }

    void reward()
    {
    }

    void manualReward()
    {
    }

    public void addChVal(float val)
    {
        increase(val);

        calculatePercentage(new reward(reward), new manualReward(manualReward));
    }

    /// <summary>
    /// true = success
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


    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
