/*
 * Keeps the player's key balance in SecurePlayerPrefs under "keys", with a static cached copy.
 * Every change reloads that copy from storage, adjusts it and saves it at once, so storage holds
 * the current balance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class KeyBank : MonoBehaviour {

    private static int Keys;
    public static KeyBank instance;
    public bool cheatKeys;
    public int __keys;
    public int __cheatValue=100;

    /// <summary>
    /// This is an inspector toggle: ticking cheatKeys grants __cheatValue keys once and clears
    /// itself, and __keys then shows the cached balance.
    /// </summary>
    private void Update()
    {
        if (cheatKeys)
        {
            cheatKeys = false;
            addKeys(__cheatValue);
        }

        __keys = Keys;
    }
   
    

    void Awake()
    {
        instance = this;
	Keys = SecurePlayerPrefs.GetInt("keys");
        SceneManager.sceneLoaded += OnLoad;

        
    }


    void OnLoad(Scene s, LoadSceneMode l)
    {    
        getKeys();
    }


    void OnDestroy()
    {        
        saveKeys();
        instance = null;
        SceneManager.sceneLoaded -= OnLoad;
    }


    public static int getKeys()
    {
        Keys = SecurePlayerPrefs.GetInt("keys");
       

        return Keys;
    }


    public static int getLastLoadedKeys()
    {
        return Keys;
    }

    public static int addKeys(int keysToAdd)
    {
        getKeys();
        Keys += keysToAdd;
        saveKeys();
        return Keys;
    }

    /// <summary>
    /// Besides the balance, this adds to the total of purchased keys under "pkeys" and counts one
    /// purchase under "pkeysCount".
    /// </summary>
    public static int addKeysPurchased(int keysToAdd)
    {        
        addKeys(keysToAdd);
        int pAmount = SecurePlayerPrefs.GetInt("pkeys");
        int pCount = SecurePlayerPrefs.GetInt("pkeysCount");
        pAmount += keysToAdd;
        pCount++;
        SecurePlayerPrefs.SetInt("pkeys",pAmount);
        SecurePlayerPrefs.SetInt("pkeysCount",pCount);
        return Keys;
    }
    


    /// <summary>
    /// Reloads first, then refuses without changes when the request exceeds the balance: with 40
    /// keys, withdrawing 50 returns false and keeps 40, while withdrawing 30 saves 10.
    /// </summary>
    public static bool withdrawKeys(int keysToWithdraw)
    {
        getKeys();       

        if (keysToWithdraw > Keys)
        {
           return false;
        }
        
        Keys -= keysToWithdraw;

        saveKeys();

        return true;
    }

    public static void saveKeys()
    {
        SecurePlayerPrefs.SetInt("keys", (Keys));
    }
}
