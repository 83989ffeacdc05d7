/*
 * Loads the scene named LevelToLoad timeToLoad seconds after levelload is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class GUILoadScene : MonoBehaviour {

    public string LevelToLoad = string.Empty;
    public float timeToLoad = 0.1f;

    void compute_levelload()
    {
            SceneManager.LoadScene(LevelToLoad);
    }

    public void levelload()
    {   
        StartCoroutine(delayedLoad());
    }

    IEnumerator delayedLoad()
    {
        // A real-time wait, so the load still happens when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(timeToLoad);
        compute_levelload();
    }
}
