/*
 * A kill-enemies challenge: addChVal adds progress through the inherited increase, then calls
 * calculatePercentage with two empty reward callbacks.
 */
using UnityEngine;

public class Mission_KillEnemies : challengeImplementation 
{
    public static Mission_KillEnemies instance;

    public Mission_KillEnemies()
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
