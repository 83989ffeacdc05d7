/*
 * Sets a pickup's money value at start to baseMoney scaled by the level strength factor raised to
 * the last loaded level, and hands that value out through getAndResetMoney.
 */
using System;
using UnityEngine;


public class CollectMoneyConfig : MonoBehaviour
{
    public double baseMoney =100;
    [Tooltip("Money scales exponentially with the 'enemyLevelStrengthFactor'")]
    public double __calculatedMoney;
    public bool collected = false;

    // Use this for initialization
    void Start ()
    {
        __calculatedMoney = baseMoney * Mathd.Pow(GameLevelManager.instance.enemyLevelStrengthFactor, GameLevelManager.lastLoadedLevel);
    }

    [Serializable]
    public class mEvent: UnityEngine.Events.UnityEvent { };
    public mEvent OnCollect;

    public double getAndResetMoney()
    {
        if(collected == false)
        {
            OnCollect.Invoke();
            collected = true;
        }

        double rValue = __calculatedMoney;
        // Later calls return -1, and OnCollect fires only on the first call.
        __calculatedMoney = -1;
        return rValue;
    }
}
