/*
 * Leaves the game when Escape, which Unity also reports for the Android back button, is pressed.
 * The counterpart of BackRestartScript for the normal flow: restartScript turns this off and
 * BackRestartScript on when a restarted scene starts.
 */
using UnityEngine;

public class ExitScript : MonoBehaviour
{
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
