/*
 * Reloads the active scene after a delay and uses the static Restart flag, which survives the
 * reload, to tell the new instance to skip the normal start flow. After TimeToStart the new
 * instance disables ExitScript, enables BackRestartScript, applies the canvas states, starts the
 * game, fires the start animations and refreshes the car configuration. setRestart runs in the old
 * scene, and Start in the new scene consumes the flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class restartScript : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives the scene reload. It is the only link between the old and the new
    /// scene instance.
    /// </summary>
    public static bool Restart = false;
    public UIPressBottonToStart uiPressButtonToStart; // scrip das beim Neustart dafuer sorgt, dass man per tippen auf das Display nach den HighscoreAnzeigen zum Start kommt
    public Animator[] StartAnimator; // Das Animations-Object
    public float TimeToReload = 1f; // Nach x Sekunden, wird das Level neu geladen
    public float TimeToStart = 1f; // nach x Sekunden, ist man dann richtig im Spiel

    public CanvasActivation[] canvasConfiguration; // aktiviert und deaktiviert Canvas
    public string TriggerString = "startgame";
    private ExitScript myExit;
    private BackRestartScript myRestart;
    public carBodyManager cbm;

    [System.Serializable]
    public class CanvasActivation
    {
        public Canvas canvas;
        public bool enabled;
    }

    public void setRestart () 
    {   
		Restart = true;
		// Resets timeScale first because WaitForSeconds in delayedLoad counts scaled time and
		// would stall while the game is paused.
		Time.timeScale = 1f;
		StartCoroutine(delayedLoad());
	}
	
	private void Start()
    {
        if (Restart == true)
        {
            StartCoroutine(delayedRestart());
            // Cleared right away so a later ordinary load of the scene shows the regular start.
            Restart = false;
        }
	}
	
	private IEnumerator delayedLoad()
    {
		yield return new WaitForSeconds (TimeToReload); 
		SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
	}

	private IEnumerator delayedRestart() 
    {
		yield return new WaitForSeconds (TimeToStart);
        setConfiguration();
	}
	
	private void setConfiguration()
    {
        // Expects ExitScript and BackRestartScript on the same GameObject, since GetComponent
        // looks only there.
        GetComponent<ExitScript>().enabled = false;
        GetComponent<BackRestartScript>().enabled = true;
		if(canvasConfiguration!=null)
		{
			foreach(CanvasActivation ca in canvasConfiguration)
			{
				ca.canvas.enabled = ca.enabled;
			}
		}
		uiPressButtonToStart.startGame();
		if(StartAnimator!=null)
		{
			foreach(Animator anim in StartAnimator)
			{
				anim.SetTrigger(TriggerString);
			}
		}
        cbm.actualizeCarConfiguration();
    }
							
}
