/*
 * Totals the coins earned in a level with its multipliers and pushes only the unsaved difference
 * to CoinBank on save. The energy core bonus is set in Start from the last loaded core count.
 */
using UnityEngine;

public class levelCoinCounter : MonoBehaviour 
{
    public static levelCoinCounter instance;
    planeStats ps;

    [Range(0.1f,10.0f)]
    public float moneyEarnFaktor = 1.0f;
    public double __coinsEarned;
    public double __headHunterCoins;
    double coinsSaved;

    double coinDoubler = 1;

    public double __EnergyCoreBonus = 1.0;

    void Awake()
    {
        if (instance != null)
        {
            Debug.LogError("only one levelCoinCounter allowed");
        }

        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void setCoinDoubler(bool enabled)
    {
        if (enabled)
        {
            coinDoubler = 2;
        }
        else
        {
            coinDoubler = 1;
        }
    }

	// Use this for initialization
	void Start () 
    {
        __coinsEarned = 0;
        // Each core adds 5%: 4 cores give 1 + 0.2 = 1.2.
        __EnergyCoreBonus = 1 + EnergyCoreBank.getLastLoadedCores() * 0.05;
	}

    //no bonus multiplier?
    public void addCoins(double Coins, bool unscaled = false)
    {
        // This overload applies no energy core bonus; unscaled skips moneyEarnFaktor but still
        // applies the doubler.
        if (!unscaled)
            __coinsEarned += Coins * moneyEarnFaktor * coinDoubler;
        else
            __coinsEarned += Coins * coinDoubler;
    }

    public void addCoins(double Coins, double headHunterPercentage)
    {
        double headHunterAdd;

        double regularAdd = Coins * moneyEarnFaktor * coinDoubler * __EnergyCoreBonus;
        __coinsEarned += regularAdd;

        // With Coins 10, percentage 0.5, factor 1, doubler 2 and bonus 1.2, regular adds 24 and
        // head hunter adds 12, so 36 in all.
        headHunterAdd = Coins * headHunterPercentage * moneyEarnFaktor * coinDoubler * __EnergyCoreBonus;
        __headHunterCoins += headHunterAdd;
        __coinsEarned += headHunterAdd;
    }

    public void save()
    {
        // Only the amount since the last save goes to the bank, so repeated saves never count
        // coins twice.
        double coinsToAdd = __coinsEarned - coinsSaved;
        CoinBank.addCoins(coinsToAdd);
        coinsSaved = __coinsEarned;
    }
}
