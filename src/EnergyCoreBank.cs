/*
 * Holds the player's energy core count in a static field backed by SecurePlayerPrefs. Each add or
 * withdraw re-reads the stored value first, changes it and saves it. The static copy is refreshed
 * on scene load and saved when this object is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnergyCoreBank : MonoBehaviour {

    public bool cheatCores = false;
    public int __Cores;
    public int __cheatValue = 100;
    
    private static int Cores;
    public static EnergyCoreBank instance;

    private void Update()
    {
        if (cheatCores)
        {
            cheatCores = false;
            addCores(__cheatValue);
        }
        // __Cores mirrors the static count for the inspector.
        __Cores = Cores;
    }

    void Awake()
    {
        instance = this;
        Cores = SecurePlayerPrefs.GetInt("eCores");
        SceneManager.sceneLoaded += OnLoad;
    }

    void OnLoad(Scene s, LoadSceneMode l)
    {
        getCores();
    }

    void OnDestroy()
    {
        saveCores();
        instance = null;
        SceneManager.sceneLoaded -= OnLoad;
    }

    public static  int getCores()
    {
    	Cores = SecurePlayerPrefs.GetInt("eCores");
        return Cores;
    }

    public static int getLastLoadedCores()
    {
        return Cores;
    }

    public static int addCores(int coresToAdd)
    {
        Debug.Log("adding: "+ coresToAdd.ToString()+" Cores");
    	getCores();
        Cores+=coresToAdd;
        saveCores();
        return Cores;
    }

    public static bool withdrawCores(int coresToWithdraw)
    {
    	getCores();
        // Withdrawing more than is stored returns false and changes nothing: with 50 stored, 60
        // fails while 30 leaves 20.
        if(coresToWithdraw > Cores){
            return false;
        }
        Cores -= coresToWithdraw;
    	saveCores();
        return true;
    }

    public static void saveCores()
    {
        SecurePlayerPrefs.SetInt("eCores",Cores);
    }

}
