/*
 * Loads the scene named prevScene when Escape, which Unity also reports for the Android back
 * button, is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Back restart functionality
/// </summary>
public class BackRestartScript : MonoBehaviour
{
    /// <summary>
    /// Previous scene name. Marks the scene which is loaded at Back click
    /// </summary>
    public string prevScene = "MainMenu";

    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Single-mode loading replaces every open scene.
            SceneManager.LoadScene(prevScene);
        }	
	}
}
