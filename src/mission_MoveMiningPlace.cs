/*
 * A mining-move challenge; addChVal calls the inherited increase and then calculatePercentage with
 * two empty reward callbacks, and the static entry point logs every call.
 */
using UnityEngine;

public class Mission_MoveMiningPlace : challengeImplementation 
{
    public static Mission_MoveMiningPlace instance;

    public Mission_MoveMiningPlace()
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
        // Logs each reported value, and logs again when no instance can receive it, before
        // returning false.
        Debug.Log("move! " + val);
        if (instance != null)
        {
            instance.addChVal(val);
            return true;
        }
        Debug.Log("instance = null");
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
