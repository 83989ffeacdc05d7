/*
 * Drives a level's pacing through coroutines. In normal mode it counts seconds spent flying toward
 * levelDuration, then signals the boss wait and, after delayToBoss, the win. A second coroutine
 * walks the speed segments and lerps the player's speed to each one. In highscore mode it only
 * counts flying seconds and holds a fixed speed, with progress shown as full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelTimer : MonoBehaviour {

    [System.Serializable]
    public class LevelSegment
    {
        public float time;
        public float playerSpeed;
        public float LerpDuration;
    }


    public LevelSegment[] levelTimeSegments;

    private PlayerMovement pm;
    private int eventListLength;
    private int listIndex = 0;

   public float levelDuration = 30;
    public float delayToBoss = 5;

    [Range(0,1)]
    public float __Percentage;
    public float __expiredTime;

    private float targetSpeed = 10;

    public static LevelTimer instance;
    public float __highscoreTime;
    private int nrOfChunks;
    private float speedChunk;

    public float HighscoreMode_playerSpeed=50;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    void Start () {
        pm = PlayerMovement.instance;
        // levelTimeSegments needs at least one entry, since its first speed is applied before the
        // mode check.
        eventListLength = levelTimeSegments.Length;

        //first speed from list
        pm.playerSpeed = levelTimeSegments[0].playerSpeed;


        // if mode is normal
        if (GameTypeManager.mode == GameTypeManager.gameType.normal)
        {
            StartCoroutine(eventWorker());
            StartCoroutine(levelTimecounter());

        }

        //if mode is highscore
        else
        {

            StartCoroutine(highscoreTimecounter());
            __Percentage = 1;
            pm.playerSpeed = HighscoreMode_playerSpeed;

        }

        
    }



    IEnumerator highscoreTimecounter()
    {
        __highscoreTime = 0;
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (GameStateManager.instance.gameState == GameStateManager.gState.flyingAround)
            {
                __highscoreTime++;
            }
        }
    }
    

    IEnumerator levelTimecounter()
    {
        __expiredTime = 0;
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (GameStateManager.instance.gameState == GameStateManager.gState.flyingAround)
            {
                __expiredTime++;
            }

            // Progress is elapsed time over duration, e.g. 31 of 30 seconds gives 1.03, which is
            // clamped to 1. The boss wait and the win only fire while the state is still
            // flyingAround, and the loop pauses through delayToBoss.
            __Percentage = __expiredTime / levelDuration;

            if (__Percentage>1)
            {
                __Percentage = 1;
                if (GameStateManager.instance.gameState == GameStateManager.gState.flyingAround)
                {
                    GameStateManager.instance.triggerWaitingForBoss();

                    yield return new WaitForSeconds(delayToBoss);
                    GameStateManager.instance.triggerWin();
                }

                
            }
        }
    }

    IEnumerator eventWorker()
    {
        while (GameStateManager.instance.gameState != GameStateManager.gState.flyingAround)
        {
            yield return null;
        }
        

        bool running = true;
        while (running)
        {
            // Each segment's time counts from the previous segment's start, not from the level's
            // start, since the waits run one after another.
            yield return new WaitForSeconds(levelTimeSegments[listIndex].time);

            //lerp in LerpDuration to new speed
            targetSpeed = levelTimeSegments[listIndex].playerSpeed;
            // The lerp runs in 0.1 s steps, ten per second of LerpDuration: going from 10 to 20
            // over 2 s gives 20 steps of 0.5.
            speedChunk = ((targetSpeed - pm.playerSpeed) / 10) / levelTimeSegments[listIndex].LerpDuration;
            nrOfChunks =(int) (10 * levelTimeSegments[listIndex].LerpDuration);
            StartCoroutine(lerpPlayerSpeed());
            
            listIndex++;
            if (listIndex>= eventListLength)
            {
                running = false;
            }
        }

    }

    IEnumerator lerpPlayerSpeed()
    {
        // Reads the step fields set by eventWorker, then snaps to targetSpeed at the end to drop
        // rounding leftovers.
        while (nrOfChunks> 0)
        {
            pm.playerSpeed += speedChunk;
            nrOfChunks--;
            yield return new WaitForSeconds(0.1f);
        }
        pm.playerSpeed = targetSpeed;
    }

   





}
