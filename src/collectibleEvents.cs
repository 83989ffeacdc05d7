/*
 * Trigger handler that turns collected pickups into currency. On entering a collider tagged Key or
 * Money, it reads the pickup's config. Only if the amount is positive does it call the config's
 * get-and-reset method and credit the result to KeyBank or levelCoinCounter. The static instance
 * is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

/// <summary>Handling of reward on collectables.</summary>
public class collectibleEvents : MonoBehaviour
{
    public static collectibleEvents instance;

    private planeStats ps;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    // Use this for initialization
    private void Start()
    {
        ps = planeStats.instance;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Key")
        {
            KeyConfig config = other.gameObject.GetComponent<KeyConfig>();
            if (config != null && config.NrOfKeys > 0)
            {
                KeyBank.addKeys(config.getAndResetKeys());
                // The mission counts one per pickup, however many keys that pickup held.
                Mission_collectIngameKeys.Static_addChVal(1f);
            }
        }

        if (other.gameObject.tag == "Money")
        {
            CollectMoneyConfig config = other.gameObject.GetComponent<CollectMoneyConfig>();
            if (config != null && config.__calculatedMoney > 0)
            {
                rewardCoins(config.getAndResetMoney());
            }
        }
    }

    private void rewardCoins(double coins)
    {
        levelCoinCounter.instance.addCoins(coins, true);
    }
}
