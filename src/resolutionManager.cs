/*
 * Cycles the fullscreen resolution through a list of scale factors applied to the screen size
 * recorded on the very first run, with index -1 standing for that unscaled size. The choice is
 * stored in PlayerPrefs. Start loads or records the base size, restores the saved size and index,
 * and refreshes both labels. nextHigherResolution and nextLowerResolution step
 * __actualResolutionIndex with wrap-around, apply it through setResolutionByIndex, update the
 * labels and save all three keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class resolutionManager : MonoBehaviour
{
    public Vector2[] fixedResolutions; // verschiedene Aufloesungen die zur Auswahl stehen
    public uniResolution[] uniResolutions;// gleichmaessige Aufloesungen im festen Bildverhaeltnis
	public Vector2 startUpResolution; // die Aufloesung bei Spielstart
	public int resX;
	public int resY;
	/// <summary>
	/// Screen size from the first launch, kept under KeyInitX/KeyInitY. Scaled resolutions are
	/// always computed from it rather than from the resolution currently set.
	/// </summary>
	private Vector2 nativeResolution;
    private string KeyResX = "gameResX";
    private string KeyResY = "gameResY";
    private string KeyIndex = "gameResIndex";
    private string KeyInitX = "initX";
    private string KeyInitY = "initY";
    public Text resolutionText; // Anzeige der verwendeten Aufloesung
    public Text uniResolutionText; // Anzeige der verwendeten Aufloesung
    public int nrOfAvailableResolutions;   // intern festgehaltene (Gesamt)Anzahl verschiedener Moeglichkeiten (als Array ist es aber <nrOfAvailableResolutions, weil das native Aufloesung ein extra Auswahlstatus ist)
    private string uniResolutionString = string.Empty;
    public string nativeResolutionString = "FULL";
    /// <summary>
    /// Selected entry of uniResolutions, where -1 means the native size, so valid values run from
    /// -1 to nrOfAvailableResolutions - 1.
    /// </summary>
    public int __actualResolutionIndex;
    public Text debugText;


    [System.Serializable]
    public class uniResolution
    {
        public string displayedText;
        public float factorFromInitialResolution;
    }
    
	private void mDebug(string txt)
	{
		if(debugText!=null)
		{
			debugText.text = txt;
		}	
	}

	void Start ()
    {
        // The label defaults to the native text until loadActualResolution finds a saved index in
        // range.
        uniResolutionString = nativeResolutionString;
   	    getNativeResolution();
        nrOfAvailableResolutions = fixedResolutions.Length;
        // From here on nrOfAvailableResolutions equals uniResolutions.Length, which bounds both
        // the cycling and the array lookups.
        nrOfAvailableResolutions = uniResolutions.Length;
        loadActualResolution();
        actualizeUi();
        // Set only after loadActualResolution has run. The -1 case in setResolutionByIndex uses
        // it, so stepping back to native restores the first-run screen size.
        startUpResolution = nativeResolution;
	}

	private void getNativeResolution()
	{
        // Only the first run writes the current screen size. Every later run reads it back, so a
        // resolution chosen in an earlier session does not shift the base.
        if(PlayerPrefs.HasKey(KeyInitX) && PlayerPrefs.HasKey(KeyInitY))
        {
            nativeResolution.x = PlayerPrefs.GetInt(KeyInitX);
            nativeResolution.y = PlayerPrefs.GetInt(KeyInitY);
            return;
        }
        PlayerPrefs.SetInt(KeyInitX,Screen.width);
        PlayerPrefs.SetInt(KeyInitY,Screen.height);
		nativeResolution.x = PlayerPrefs.GetInt(KeyInitX);
		nativeResolution.y = PlayerPrefs.GetInt(KeyInitY);
	}

    private void actualizeUi()
    {
        if(resolutionText!=null)
        {
           resolutionText.text = resX.ToString()+"x"+resY.ToString();
        }
        if (uniResolutionText != null)
        {
            uniResolutionText.text = uniResolutionString;
        }

    }

    public void nextHigherResolution()
    {
        int index = getNearestXIndex();
        mDebug(index.ToString());
        __actualResolutionIndex++;
        index = __actualResolutionIndex;
        // Stepping past the last scale factor wraps to -1 (native). With three entries the index
        // goes 2 -> 3 -> -1.
        if (index > (nrOfAvailableResolutions - 1))
        {
            index = -1;
            __actualResolutionIndex = -1;
        }
        setResolutionByIndex(index);
        actualizeUi();
        saveActualResolution();
    }

    public void nextLowerResolution()
    {
        int index = getNearestXIndex();
        mDebug(index.ToString());
        __actualResolutionIndex--;
        index = __actualResolutionIndex;
        // Stepping below native wraps to the last entry. With three entries the index goes -1 ->
        // -2 -> 2.
        if (index < -1)
        {
            index = (nrOfAvailableResolutions - 1);
            __actualResolutionIndex = index;
        }
        setResolutionByIndex(index);
        actualizeUi();
        saveActualResolution();
    }
	
	private void setResolutionByIndex(int index)
	{
        // Any index outside 0..nrOfAvailableResolutions-1, including -1, falls through to the
        // startup size.
        if (index >=0 && index<nrOfAvailableResolutions)
		{
            // The int cast truncates. A factor of 0.75 on a 1080 x 2340 base gives 810 x 1755.
            resX = (int)(uniResolutions[index].factorFromInitialResolution * nativeResolution.x);
            resY = (int)(uniResolutions[index].factorFromInitialResolution * nativeResolution.y);
            uniResolutionString = uniResolutions[index].displayedText;
        }
		else
		{
			resX = (int)startUpResolution.x;
			resY = (int)startUpResolution.y;
            uniResolutionString = nativeResolutionString;
        }
		// Always requests fullscreen, whichever branch chose the size.
		Screen.SetResolution(resX,resY,true);
	}

    /// <summary>
    /// Returns the fixedResolutions index whose width is closest to Screen.width. It returns -1
    /// when the array is null or when startUpResolution.x is strictly closer. Ties keep the earlier
    /// entry because the comparison is strict. For example, width 1280 with entries 800, 1280 and
    /// 1920 returns 1.
    /// </summary>
    private int getNearestXIndex()
    {
        int actualXWidth = Screen.width;
        int indexWithNearestWidth;
        int currentDeviationFromThatIndex;
        // Starting deviation, so the first entry replaces it unless its width differs by 90000 or
        // more.
        int smallestDeviation = 90000;
        int __localCounter = 0;
        indexWithNearestWidth = -1;

        if (fixedResolutions != null)
        {
            foreach(var resolutionContainer in fixedResolutions)
            {
                currentDeviationFromThatIndex = Mathf.Abs(actualXWidth - (int)resolutionContainer.x);
                if (currentDeviationFromThatIndex < smallestDeviation)
                {
                    indexWithNearestWidth = __localCounter;
                    smallestDeviation = currentDeviationFromThatIndex;
                }
                __localCounter = __localCounter+1;
            }            
        }
        else
        {
            return -1;
        }
        currentDeviationFromThatIndex = Mathf.Abs(actualXWidth - (int)startUpResolution.x);
        if (currentDeviationFromThatIndex < smallestDeviation)
        {
            indexWithNearestWidth = -1;
        }
        return indexWithNearestWidth;
    }

    private void loadActualResolution()
    {
        // Requires both width and height keys. The index key is read without its own check, and
        // GetInt gives 0 when it is absent.
        if(PlayerPrefs.HasKey(KeyResX)&&PlayerPrefs.HasKey(KeyResY))
        {
            resX = PlayerPrefs.GetInt(KeyResX);
            resY = PlayerPrefs.GetInt(KeyResY);
            __actualResolutionIndex = PlayerPrefs.GetInt(KeyIndex);
            // The saved size is applied only when it is at least 320 x 240. Smaller stored values
            // still become resX/resY but leave the screen unchanged.
            if(resX>319&&resY>239)
            {
                Screen.SetResolution(resX,resY,true);
            }
        }
        else
        {
            resX = (int)nativeResolution.x;
            resY = (int)nativeResolution.y;
            __actualResolutionIndex = -1;
        }
        // The label comes from the saved index. An index outside the current list, for example
        // after the list was shortened, shows the native text.
        if (__actualResolutionIndex >=0 && __actualResolutionIndex<nrOfAvailableResolutions)
        {
            uniResolutionString = uniResolutions[__actualResolutionIndex].displayedText;
        }
        else
        {
            uniResolutionString = nativeResolutionString;
        }
    }

    /// <summary>
    /// All three keys are written together so the next load restores both the size and the label
    /// index.
    /// </summary>
    private void saveActualResolution()
    {
        PlayerPrefs.SetInt(KeyResX, resX);
        PlayerPrefs.SetInt(KeyResY, resY);
        PlayerPrefs.SetInt(KeyIndex, __actualResolutionIndex);
    }
}
