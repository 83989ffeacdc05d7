/*
 * Keeps the unlocked player names as one '|'-separated string in SecurePlayerPrefs. The string is
 * loaded on Awake and appended to by setUnlock, and an inspector flag wipes it.
 */
using UnityEngine;

public class playerCryptoManager : MonoBehaviour {

    //Yes at the end i used the Playerprefs for this to store

    public static playerCryptoManager instance;
    public string unlockString;
    public string[] splitUnlocks;
    public bool __clearList;

    void Awake()
    {
        instance = this;
        unlockString=SecurePlayerPrefs.GetString("unlockedPlayers");
        splitUnlocks=unlockString.Split('|');
    }

    void Update()
    {
        // __clearList is a one-shot inspector switch polled each frame: it resets itself, empties
        // the stored list and reloads the cached copies.
        if (__clearList)
        {
            __clearList = false;
            SecurePlayerPrefs.SetString("unlockedPlayers", string.Empty);
            unlockString = SecurePlayerPrefs.GetString("unlockedPlayers");
            splitUnlocks = unlockString.Split('|');
        }
    }

    /// <summary>
    /// Matches whole names among the split entries, so a name only contained in another does not count.
    /// </summary>
    public bool getUnlock(string name)
    {
        if (System.Array.IndexOf(splitUnlocks, name) >= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool setUnlock(string name)
    {
        if (getUnlock(name)==false)
        {
            // A separator is always put before the name, so from an empty list the first unlock
            // stores "|name".
            unlockString = unlockString + "|" + name;
            SecurePlayerPrefs.SetString("unlockedPlayers", unlockString);
            splitUnlocks = unlockString.Split('|');
            // The count stored alongside is the length of the split array without the empty first entry.
            SecurePlayerPrefs.SetInt("unlockedPlayersNr", splitUnlocks.Length-1);
            return true;
        }
        else
        {
            return false;
        }
    }

}
