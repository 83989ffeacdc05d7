/*
 * Applies one colour to a set of UI images, either directly or by preset index. The chosen index
 * is saved to PlayerPrefs and reapplied at Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class canvasImageColorManager : MonoBehaviour {

	public Color[] preSetColors;
	public Color __lastSetColor;
	public Image[]	dependentImages;

	public bool enableOverwrite = true;
	int colorCnt;
	int maxColorIndex;
	/// <summary>
	/// Starts at -1 so that the first nextColorIndex call selects index 0.
	/// </summary>
	int actualIndex = -1;
	string myColorKey = "actualColorIndex";


	
	// Use this for initialization
	void Start () {
		if(preSetColors != null){
			colorCnt = preSetColors.Length;
		} else{
			colorCnt = 0;
		}
		maxColorIndex = colorCnt - 1;
		loadColorIndex ();
	}
	
	public void alterImageColors (Color c){
		StartCoroutine (delayedColoring(c));
	}

	IEnumerator delayedColoring (Color c){
		yield return new WaitForSeconds(0.1f);
		setColors (c);
	}

	public void setColors (Color c){
		__lastSetColor = c;
		// With overwrite off, only __lastSetColor records the colour.
		if (enableOverwrite) {
		if(dependentImages != null){
		foreach (Image img in dependentImages){
		img.color = c;
		}
		} else 
				{
				Debug.LogError("Set color not available without target images.");
						 }
		}
	}

	public void setColorIndex(int index){
		if(maxColorIndex >= 0){
			if(index >= 0 && colorCnt > 0 && index <= maxColorIndex){
				setColors(preSetColors[index]);
				actualIndex = index;
				PlayerPrefs.SetInt(myColorKey, index);
			}else{
			    // Falling back to index 0 ends the recursion, because maxColorIndex is at least 0
			    // in this branch.
			    setColorIndex(0);
				Debug.LogError("Set color by index (" + index.ToString() + ") out of available range 0 to " + maxColorIndex.ToString() + ".");
			}
		} else 
		{Debug.LogError("Set color by index not available without preset colors.");}
	}

	public void nextColorIndex (){
		actualIndex++;
		if(actualIndex > maxColorIndex || actualIndex < 0){
			actualIndex = 0;
		}
		setColorIndex(actualIndex);
	}

	void loadColorIndex(){
		if(PlayerPrefs.HasKey(myColorKey)){
			// The saved index goes through setColorIndex, so a stored index beyond the current
			// presets falls back to 0.
			actualIndex = PlayerPrefs.GetInt(myColorKey);
			setColorIndex(actualIndex);
		}
	}

}
