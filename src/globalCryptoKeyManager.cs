/*
 * Static helpers that read, increment and zero integer counters in SecurePlayerPrefs, plus two key
 * names for upgrade tracking.
 */
using UnityEngine;

public class globalCryptoKeyManager : MonoBehaviour 
{
    public static string achievementsKey_trackShipUpgrade = "trackShipUpgrades";
    public static string achievementsKey_trackDrillUpgrades = "trackDrillUpgrades";

    public static void increaseIntValue(string key)
    {
        // Read, add one, write back.
        int valueToIncrement = SecurePlayerPrefs.GetInt(key);
        valueToIncrement++;
        SecurePlayerPrefs.SetInt(key, valueToIncrement);
    }

    public static int getIntValue(string key)
    {
        return SecurePlayerPrefs.GetInt(key);
    }

    public static void clearIntValue(string key)
    {
        SecurePlayerPrefs.SetInt(key, 0);
    }
}
