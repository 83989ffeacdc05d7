/*
 * Cycles through the cams array, enabling the next camera and disabling the previous one, and
 * wraps to index 0 after the last.
 */
using UnityEngine;

public class switchCamera : MonoBehaviour 
{
	
	public Camera[] cams;
	
	public int cameraindex = 0;
	public int maxCameras;
	
	void Start()
	{
		maxCameras = cams.Length -1;
	}
	public void nextCamera()
	{
		int lastcamera = cameraindex;
		cameraindex ++;
		if(cameraindex > maxCameras)
		{
			cameraindex = 0;
		}
		cams[cameraindex].enabled = true;
		cams[lastcamera].enabled = false;
	}
}
