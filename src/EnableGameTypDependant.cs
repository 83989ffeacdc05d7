/*
 * In Start, activates the listed objects when GameTypeManager.mode matches the chosen dependency
 * and deactivates them otherwise; any other mode leaves them inactive.
 */
using UnityEngine;

public class EnableGameTypDependant : MonoBehaviour {
    public enum gameTypDependency { normalModeOnly, highscoreModeOnly }


    public gameTypDependency GameTypDependency;
    public GameObject[] modeDependantGameObjects;
    void Start()
    {
        bool allowed = false;
        if ( GameTypDependency == gameTypDependency.highscoreModeOnly)
        {
            if ( GameTypeManager.mode == GameTypeManager.gameType.highscoreMode)
            {
                allowed = true;
            }
        }
        if (GameTypDependency == gameTypDependency.normalModeOnly)
        {
            if (GameTypeManager.mode == GameTypeManager.gameType.normal)
            {
                allowed = true;
            }
        }
        enableAll(allowed);
    }

    /// <summary>
    /// Gives every listed object the same active state and can be called later to override the
    /// Start decision.
    /// </summary>
    public void enableAll(bool enabled)
    {
        for ( int i = 0; i < modeDependantGameObjects.Length; i++)
        {
            modeDependantGameObjects[i].SetActive(enabled);
        }
    }
}
