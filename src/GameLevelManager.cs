/*
 * Stores the game level and the prestige level through SecurePlayerPrefs and mirrors them in
 * static fields for other scripts, such as EnemyHealth reading lastLoadedLevel. Every change
 * re-reads the stored value first and clamps game level to at least 1 and prestige to at least 0.
 * It also raises the recorded maximum when the new value exceeds it. The inspector flags let a
 * tester load or write levels by hand.
 */
using UnityEngine;

public class GameLevelManager : MonoBehaviour {

	public static string keyGameLevel = "GameLevel";
	public static string keyMaxGameLevel = "GameLevelMax";

    public static string keyPrestigeLevel = "PrestigeLevel";
    public static string keyMaxPrestigeLevel = "PrestigeLevelMax";

	public static GameLevelManager instance;
	public static int lastLoadedLevel;

	public int __gameLevel;
	public static int GameLevel;
    public int __prestigeLevel;
    public static int PrestigeLevel;

    public int __gameLevelOverWrite;
    public int __prestigeLevelOverwrite;
    public bool __testSave;
    public bool __testLoad;

    /// <summary>
    /// HighScorePseudoLevel and enemyLevelStrengthFactor feed the enemy health scaling in highscore
    /// and normal modes.
    /// </summary>
    public int HighScorePseudoLevel=5;
    public double enemyLevelStrengthFactor=1.2;

	// Use this for initialization
	void Awake () {
        instance= this;
		GameLevel = load();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLoad;
	}

    // for safety updates
    void OnLoad(UnityEngine.SceneManagement.Scene s, UnityEngine.SceneManagement.LoadSceneMode l){
        // The result is discarded, but the call still refreshes lastLoadedLevel and PrestigeLevel.
        load();
    }

    void OnDestroy(){
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLoad;
    }
	
	// Update is called once per frame
	void Update () {
		__gameLevel = GameLevel;
        __prestigeLevel = PrestigeLevel;
        if(__testLoad){
            __testLoad = false;
            GameLevel = load();
            PrestigeLevel=loadPrestige();
        }
        if(__testSave){
            __testSave = false;
            save(__gameLevelOverWrite);
            // This writes the override fields through the same clamping and maximum tracking as
            // normal saves.
            savePrestige(__prestigeLevelOverwrite);
        }
	}
    

    public static int getGameLevel()
    {
        GameLevel = load();
        return GameLevel;
    }

    public static int getPrestigeLevel()
    {
        PrestigeLevel = loadPrestige();
        return PrestigeLevel;
    }

    public static void increaseGameLevel() {
        GameLevel = load();
        GameLevel ++;
        save(GameLevel);
    }
    public static void decreaseGameLevel() {
        GameLevel = load();
        GameLevel --;
        // Example: decreasing from 1 gives 0, which is clamped back to 1.
        if (GameLevel < 1) // gameLevel doesnt go down lower than level 1
            GameLevel = 1;
        save(GameLevel);
    }

    private static int load() {
        lastLoadedLevel = SecurePlayerPrefs.GetInt(keyGameLevel);
        // A stored value below 1, such as 0, loads as 1.
        if (lastLoadedLevel < 1) // gameLevel doesnt go down lower than level 1
            lastLoadedLevel = 1;
        
        // Loading the game level also refreshes the prestige level as a side effect.
        PrestigeLevel = loadPrestige();

        return lastLoadedLevel;

    }
    private static int loadPrestige(){
    	PrestigeLevel = SecurePlayerPrefs.GetInt(keyPrestigeLevel);
        if (PrestigeLevel < 0) // prestige level doesnt go down lower than 0
            PrestigeLevel = 0;
        return PrestigeLevel;
    }
    public static void save(int level) {

        if (level < 1) // gameLevel doesnt go down lower than level 1
	        level = 1;

    	GameLevel = level;
        SecurePlayerPrefs.SetInt(keyGameLevel,level);

        int maxLevel = SecurePlayerPrefs.GetInt(keyMaxGameLevel);
        // Example: with a stored maximum of 9, saving 8 leaves it at 9, while saving 10 raises it
        // to 10.
        if (level > maxLevel)
        {
            SecurePlayerPrefs.SetInt(keyMaxGameLevel, level);
        }
    }

    public static void savePrestige(int pLevel){
        if (pLevel < 0) // prestige level doesnt go down lower than 0
        pLevel = 0;
        
        PrestigeLevel= pLevel;
        SecurePlayerPrefs.SetInt(keyPrestigeLevel,pLevel);

        int maxPlevel = SecurePlayerPrefs.GetInt(keyMaxPrestigeLevel);
        if (pLevel > maxPlevel)
        {
            SecurePlayerPrefs.SetInt(keyMaxPrestigeLevel, pLevel);
        }

    }
}
