/*
 * Counts kills for the current run in one scene instance that static helpers reach, and compares
 * them with the best count stored in SecurePlayerPrefs at start. The first time the run beats that
 * stored best, it activates a highscore object, and save writes the run's count and any new best
 * back.
 */
using UnityEngine;

public class LevelKillCounter : MonoBehaviour {

    public static string KillCounterKey = "HighscoreKillCounter";
    public static string KillCounterKeyMax = "HighscoreKillCounterMax";
    public static LevelKillCounter instance;
    public GameObject ActivateOnNewHighscore;
    private bool newHighscoreActivated = false;
    public int __killsEarned;
    public int __killsMax;
    public int __killsOldMax;

    void Awake()
    {
        if (instance != null)
        {
            Debug.LogError("only one LevelKillCounter allowed");
        }

        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// The static getters and addKills return 0 or do nothing while no instance exists.
    /// </summary>
    public static int getKillsEarned()
    {
        if (instance != null)
        {
            return instance.__killsEarned;
        }

        return 0;
    }
    public static int getKillsMax()
    {
        if (instance != null)
        {
            return instance.__killsMax;
        }

        return 0;
    }

    public static int getKillsOldMax()
    {
        if (instance != null)
        {
            return instance.__killsOldMax;
        }

        return 0;
    }

    void Start () {
        __killsEarned = 0;
        __killsMax= SecurePlayerPrefs.GetInt(KillCounterKeyMax);
        __killsOldMax = __killsMax;
    }
	
    public void addKillsNonstatic(int kills)
    {
        __killsEarned += kills;

        if (__killsEarned > __killsMax)
        {
            __killsMax = __killsEarned;
        }

        // __killsOldMax stays at the best loaded in Start, so with a stored best of 12 the object
        // turns on once at the 13th kill and not again.
        if (__killsMax > __killsOldMax && !newHighscoreActivated)
        {
            if (ActivateOnNewHighscore != null)
            {
                ActivateOnNewHighscore.SetActive(true);
            }

            newHighscoreActivated = true;
        }
    }

    public static void addKills(int kills)
    {
        if (instance != null)
        {
            instance.addKillsNonstatic(kills);
        }
    }

    public void save()
    {
        int savedKills = 0;
        savedKills = SecurePlayerPrefs.GetInt(KillCounterKeyMax);

        // The best is rewritten only when this run's count beats the stored one, but the run's own
        // count is always stored.
        if (__killsEarned > savedKills)
        {
            SecurePlayerPrefs.SetInt(KillCounterKeyMax, __killsEarned);            
        }

        SecurePlayerPrefs.SetInt(KillCounterKey, __killsEarned);
    }
}
