/*
 * Keeps the player's coin balance in a static field backed by SecurePlayerPrefs under the key
 * "coins". The public get, add and withdraw methods reload the stored value before acting, so the
 * static copy follows what is stored. The component re-reads the balance on each scene load, saves
 * it on destroy and mirrors it into __coins each frame for the inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CoinBank : MonoBehaviour
{
    static double coins = 0;

    public static CoinBank instance;

    public bool cheatCoins = false;

    public double __coins = 0;
    public double __cheatValue = 1000000;

    void Update()
    {
        // Ticking cheatCoins in the inspector grants __cheatValue once and then clears the flag.
        if(cheatCoins)
        {
            cheatCoins = false;
            addCoins(__cheatValue);
        }
        __coins = coins;
    }

    private void Awake()
    {
        instance = this;

        coins = SecurePlayerPrefs.GetDouble("coins");
        SceneManager.sceneLoaded += OnLoad;
    }
    private void OnLoad(Scene s, LoadSceneMode l)
    {
        getCoins();
    }

    private void OnDestroy()
    {
        saveCoins();
        instance = null;
        SceneManager.sceneLoaded -= OnLoad;
    }

    public static double getCoins()
    {
        //read the value from playerPrefs in case somehow someone changed it
        coins = SecurePlayerPrefs.GetDouble("coins");

        return coins;
    }

    public static double getLastLoadedCoins()
    {
        return coins;
    }

    static double getCoinsNoEncryption()
    {
        return coins;
    }

    public static double addCoins(double coinsToAdd)
    {
        //read the value from playerPrefs in case somehow someone changed it
        coins = SecurePlayerPrefs.GetDouble("coins");

        coins += coinsToAdd;
        SecurePlayerPrefs.SetDouble("coins", coins);

        return coins;
    }

    static double addCoinsNoEncryption(double coinsToAdd)
    {
        coins += coinsToAdd;
        return coins;
    }

    public static bool withdrawCoins(double coinsToWithdraw)
    {
        //read the value from playerPrefs in case somehow someone changed it
        coins = SecurePlayerPrefs.GetDouble("coins");

        // A withdrawal larger than the balance is refused and nothing changes: with 50 stored,
        // asking for 60 returns false and 50 stays.
        if (coinsToWithdraw > coins) return false;

        coins -= coinsToWithdraw;
        SecurePlayerPrefs.SetDouble("coins", coins);
        return true;
    }

    public static void saveCoins()
    {
        SecurePlayerPrefs.SetDouble("coins", coins);
    }

    public static void clearAccount()
    {
        coins = 0;
        saveCoins();
    }
}
