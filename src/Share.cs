/*
 * Captures the current screen into a PNG and saves it under Application.persistentDataPath, with a
 * name built from the current local time. Outside the editor, it then sends the file through an
 * Android ACTION_SEND intent started from Unity's current activity. Screenshare starts the
 * coroutine that does all of this.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;

public class Share : MonoBehaviour
{

    bool isProcessing;


    public void Screenshare()
    {
        StartCoroutine(ShareScreenshot());
    }

    public IEnumerator ShareScreenshot()
    {
        isProcessing = true;
        //Get Texture2D of Screenshot

        yield return new WaitForEndOfFrame();

        // Waiting for the end of the frame first lets ReadPixels copy the fully rendered frame;
        // the texture matches the screen size and drops alpha.
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        //Encode texture into PNG
        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);

        //Create new File
        string destination = Path.Combine(Application.persistentDataPath,
        System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        // The file name has one-second resolution, so two shares in the same second write to the
        // same file.
        File.WriteAllBytes(destination, dataToSave);

        // The Java bridge is available only on the device, so in the editor the file is just
        // saved.
        if (!Application.isEditor)
        {
            // Create Intent Object 
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObj = new
              AndroidJavaObject("android.content.Intent");
            intentObj.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            // File Object
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject fileObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObj.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileObject);
            intentObj.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "You have to try this awesome game! ;)");
            intentObj.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Road Rush Racer");
            intentObj.Call<AndroidJavaObject>("setType", "image/png");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObj);
        }
        isProcessing = false;
    }


}
