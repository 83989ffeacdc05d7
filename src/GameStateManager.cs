/*
 * Runs the round as a state machine. It starts at waitingForStart and moves through flying,
 * waiting for the boss and the boss fight. A round ends in level clear, or in player death
 * followed by a continue or game over. Each trigger method acts only from its allowed states and
 * otherwise does nothing. Each transition toggles the DisableOnNonplaying objects, player input,
 * weapons and panels, and updates the persisted level, mission and coin data. The inspector flags
 * call the same triggers from Update for testing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using System;

public class GameStateManager : MonoBehaviour {
    public enum gState{
        waitingForStart, flyingAround, waitingForBoss, bossFight, playerDead, gameOver, levelClear
    }
    public static GameStateManager instance;

    [Serializable]
    public class mEvent : UnityEvent{}
    public mEvent _OnGameover;
    public mEvent _OnLevelComplete;

    int startLevel;
    public GameObject levelCompletedCanvas;
    public GameObject continuePanel;
    public GameObject gameOverPanel;
    public GameObject levelProgressBar;
    public GameObject[] DisableOnNonplaying;

    public float delayedGameOverDeaktivation =5;
    public gState gameState = gState.waitingForStart;
    /// <summary>
    /// reviveState remembers the state the player died in, so a continue resumes it.
    /// </summary>
    gState reviveState =gState.waitingForStart;

    /// <summary>
    /// This is the number of continues left this round; each use of the continue panel spends one.
    /// </summary>
    public int nrOfContinues=1;
    bool goAnimTriggerSent=false;

    public float GameStartInvulnerability = 2;

    public bool __start;
    public bool __waitForBoss;
    public bool __boss;
    public bool __death;
    public bool __revive;
    public bool __gameover;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }
	void Start () {
        // The level at scene start decides whether death lowers the stored level.
        startLevel = GameLevelManager.getGameLevel();
        onStart();
	}

    private void onStart(){
        gameState = gState.waitingForStart;
        // deactivate rest for letting go animation run
        PlayerMovement.instance.__clickDisabled = true;
        PlayerHealth.instance.__gameDone = true;
        activateWeapons(false);
    }

    public void triggerDeath(){
        if(GameTypeManager.mode == GameTypeManager.gameType.normal){
            // Normal mode only handles death from an active state, so repeated death calls are
            // ignored.
            if( gameState == gState.flyingAround 
                || gameState == gState.bossFight
                || gameState == gState.waitingForBoss
                ){
                reviveState = gameState;
                gameState = gState.playerDead;
                nonPlayingDisables(true);
                OnPlayerDeath();
            }

        }
        else if (GameTypeManager.mode == GameTypeManager.gameType.highscoreMode){
            // Highscore mode has no continues: it stores kills and goes straight to game over,
            // without checking the current state.
            gameState = gState.playerDead;
            nonPlayingDisables(true);
            if(LevelKillCounter.instance!=null){
                LevelKillCounter.instance.save();
            }
            triggerGameover();
        }
    }
    void OnPlayerDeath()
    {
        saveResults();

        // With a continue available, the game pauses on the continue panel; otherwise the round
        // ends at once, which works because the state is already playerDead.
        if (continuePanel != null && nrOfContinues > 0)
        {
            PauseScript.instance.Pause();
            continuePanel.SetActive(true);
            nrOfContinues--;
        }
        else
        {
            triggerGameover();
        }

        // Dying lowers the stored level and reviving raises it again. Example: start level 4
        // stores 3 on death and 4 after a continue. At start level 1 both steps are skipped, since
        // the decrease would clamp at 1 while the increase would still raise the level to 2.
        if(startLevel>1)
            GameLevelManager.decreaseGameLevel();
        
        activateWeapons(false);
    }

    public void triggerWaitingForBoss(){
        if (gameState == gState.flyingAround){
            gameState = gState.waitingForBoss;
            nonPlayingDisables(false);
        }
     }

    public void triggerBossFight()
    {
        if (gameState == gState.waitingForBoss)
        {
            gameState = gState.bossFight;
            startBossFight();
            nonPlayingDisables(false);
        }

    }

    void startBossFight(){
        // A BossSpawner instance must exist in the scene.
        BossSpawner.instance.spawnBoss();
        levelProgressBar.SetActive(false);
    }

    public void triggerWin(){
        if (gameState == gState.flyingAround
            || gameState == gState.bossFight
            || gameState == gState.waitingForBoss
            )
        {
            gameState = gState.levelClear;
            startLevelClear();
            nonPlayingDisables(true);
        }
    }
    void startLevelClear(){
        levelCompletedCanvas.SetActive(true);
        _OnLevelComplete.Invoke();
        PlayerMovement.instance.__clickDisabled = true;
        PlayerHealth.instance.__gameDone = true;
        
        activateWeapons(false);
        // Clearing the level advances the stored level by one before the results are saved.
        GameLevelManager.increaseGameLevel();

        Mission_PlayRounds.Static_addChVal(1);
        saveResults();
    }

    public void activateWeapons(bool enable){
        // Any object tagged Weapon that has a spawnShots component is switched; other objects are
        // ignored.
        GameObject[] weapons = GameObject.FindGameObjectsWithTag("Weapon");
        foreach(GameObject g in weapons){
            spawnShots ss = g.GetComponent<spawnShots>();
            if(ss!=null){
                ss.setEnable(enable);
            }
        }
    }

    public void triggerGameover()
    {
        // Game over is reached only from playerDead, so calling it twice has no further effect.
        if (gameState == gState.playerDead){
            gameState = gState.gameOver;
            OnGameover();
        }
    }
    void OnGameover()
    {
        nonPlayingDisables(true);
        PauseScript.instance.unPause(); // does the SetActive(false) because disables of continue panel are not caught.
        StartCoroutine(delayedGameoverDeaktivations());

        if (continuePanel != null)
            continuePanel.SetActive(false);
        gameOverPanel.SetActive(true);
        activateWeapons(false);

        saveResults();

        _OnGameover.Invoke();    
        Mission_PlayRounds.Static_addChVal(1);
    }

    IEnumerator delayedGameoverDeaktivations(){
        // This is a realtime wait, so the delay still runs while time is scaled or paused.
        yield return new WaitForSecondsRealtime(delayedGameOverDeaktivation);
        if(SetSubElementsDeactivated.instance!=null){
            SetSubElementsDeactivated.instance.setInactive();
        } 
    }

    public void triggerRevive()
    {
        if (gameState == gState.playerDead)
        {
            // Reviving returns to the remembered state, restores weapons and health, then resumes
            // through the countdown unpause.
            gameState = reviveState;
            nonPlayingDisables(false);
            OnRevive();
            Mission_DoContinueAfterGameover.Static_addChVal(1);
        }
    }
    void OnRevive()
    {
        if(startLevel>1)
            GameLevelManager.increaseGameLevel();
        activateWeapons(true);
        if (continuePanel != null)
            continuePanel.SetActive(false);
        PlayerHealth.instance.reset();
        PauseScript.instance.CoundDownUnPause();
    }

    public void triggerStart()
    {
        if (gameState == gState.waitingForStart)
        {
            gameState = gState.flyingAround;
            nonPlayingDisables(false);
            PlayerMovement.instance.__clickDisabled = false;
            PlayerHealth.instance.__gameDone = false;

            activateWeapons(true);
            // GameStartInvulnerability is passed to PowerupManager's startup invulnerability.
            PowerupManager.instance.startInvulnerabilityStartup(GameStartInvulnerability);
        }
    }

    void nonPlayingDisables(bool disable){
        if(DisableOnNonplaying!=null){
            foreach (GameObject go in DisableOnNonplaying){
                // true hides every listed object, and false shows it again.
                go.SetActive(!disable);
            } 
        }
    }

    void Update(){
        if(__start){
            __start=false;
            triggerStart();
        }
        if (__waitForBoss)
        {
            __waitForBoss = false;
            triggerWaitingForBoss();
        }
        if (__boss){
            __boss = false;
            triggerBossFight();
        }        
        if (__death){
            __death = false;
            triggerDeath();
        }        
        if (__revive){
            __revive = false;
            triggerRevive();
        }
        if (__gameover){
            __gameover = false;
            triggerGameover();
        }
    }

    // saving
    void saveResults(){
        // Each call starts its own delayed save, so a death followed by game over saves twice.
        StartCoroutine(delayedSave());    
    }
    IEnumerator delayedSave(){
        // wait some frames before saving all score and coin prefs.
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        levelCoinCounter.instance.save();
    }

}
