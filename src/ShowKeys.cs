/*
 * Shows KeyBank's last loaded key count in a Text, either directly or, with updateLerping set,
 * counting up smoothly toward it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]

public class ShowKeys : MonoBehaviour 
{

	Text t;
	KeyBank lcc;
	int keys;
	
	public bool updateLerping;
	float target;
	float actual;
	int lerpResult;
	
	void Start () 
	{
		t = gameObject.GetComponent<Text>();
		keys = KeyBank.getKeys();

		actual = keys;
	}
	
	void Update()
	{
		if(updateLerping==false)
		{
			t.text = KeyBank.getLastLoadedKeys().ToString();
		}
		else
		{
			target = KeyBank.getLastLoadedKeys();
			
			if(target>actual)	
			{
				// Aiming 10% past the target keeps the approach from slowing endlessly, and the
				// clamp below stops the overshoot; from 0 to 100 at 60 fps the first step reaches
				// about 1.8, shown as 2.
				actual = Mathf.Lerp(actual, target*1.1f, Time.deltaTime);
				if(actual>target)
				{
					actual= target;
				}
				
				lerpResult = Mathf.RoundToInt(actual);
			}
			else
			{
				lerpResult = Mathf.RoundToInt(target);
			}
			
			t.text = lerpResult.ToString();
		}
	}
}
