/*
 * Draws player health as a Scrollbar fill and shakes the bar while health is at or below
 * shakeLimit. The shake plays the shakeX and shakeY curves once, each scaled by random noise, for
 * the time of the later curve's last key, and any change in health restarts it. At rest the bar
 * sits at its starting position or on extTargetPos.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Scrollbar))]

public class ShowPlayerHP : MonoBehaviour 
{
	PlayerHealth ph;
	Scrollbar scroll;
	
	public AnimationCurve shakeX;
	public AnimationCurve shakeY;
	float percentage=1;
	
	[Range(0f,1f)]
	public float shakeLimit =0.3f;
	[Range(0f,10f)]
	public float randomShake;
	
	public bool shakeLiveDependant;
	
	Vector3 originalPosition;
	Vector3 shakeVektor= Vector3.zero;
	RectTransform oTransform;
	public RectTransform extTargetPos;
	/// <summary>
	/// Starts at 1, so a full bar on the first frame is not counted as a change.
	/// </summary>
	float oldVal =1;
	
	void Start () 
	{
		ph= PlayerHealth.instance;
		scroll = gameObject.GetComponent<Scrollbar>();
		oTransform= this.GetComponent<RectTransform>();
		originalPosition = oTransform.position;
		shakeDuration= getShakeDuration();
		
	}
	
	float shakeTime;
	float shakeDuration;
	
	void Update () 
	{
		scroll.value = 0;
		percentage = (float)(ph.health /ph.maxHealth);
		scroll.size = percentage;

		if( percentage <= shakeLimit && shakeTime<= shakeDuration)
		{
			shakeTime+= Time.deltaTime;
			shakeVektor.x = shakeX.Evaluate(shakeTime)* Random.Range(-randomShake, randomShake);
			shakeVektor.y = shakeY.Evaluate(shakeTime)* Random.Range(-randomShake, randomShake);
			
			if(shakeLiveDependant && percentage>0)
			{
				// Shake grows as health falls: with limit 0.3 and health 0.15 the factor is 0.5;
				// at zero health the full unscaled shake is used.
				float factor = 1-(percentage/shakeLimit);
				shakeVektor = factor * shakeVektor;
			}
			if(extTargetPos == null)
			{
				oTransform.position = originalPosition + shakeVektor;
			}
			else
			{
				oTransform.position = extTargetPos.position + shakeVektor;
			}
		}
		else 
		{
			if(extTargetPos == null)
			{
				oTransform.position = originalPosition;
			}
			else
			{
				oTransform.position = extTargetPos.position;
			}
		}
		
		// Runs after the shake step, so a new health value resets shakeTime and the curves replay
		// from the next frame.
		if(valueChanged(percentage)) shakeTime=0;
	}
	
	bool valueChanged(float val)
	{
		if(val != oldVal)
		{
			oldVal = val;
			return true;
		}
		return false;
	}
	
	float getShakeDuration()
	{
		float shakeDurX;
		float shakeDurY;
		
		if(shakeX.length>0)
		{
			Keyframe lastKeyFrX = shakeX.keys[shakeX.length-1];
			shakeDurX = lastKeyFrX.time;	
		}		
		else
		{
			shakeDurX = 0;
		}
		
		if(shakeY.length>0)
		{
			Keyframe lastKeyFrY = shakeY.keys[shakeY.length-1];
			shakeDurY = lastKeyFrY.time;	
		}
		else
		{
			shakeDurY = 0;
		}
		
		if(shakeDurX > shakeDurY)
		{
			shakeDuration = shakeDurX;
		}
		else
		{
			shakeDuration = shakeDurY;
		}
		
		return shakeDuration;
	}
	
}
