/*
 * On first launch, detected by the "firstStartUp" preference reading 0 (its default when unset),
 * disables the listed canvases and enables canvasToActivate. It then stores 1 so later launches
 * skip this.
 */
using UnityEngine;

public class firstStartCanvasSetter : MonoBehaviour {

	// Use this for initialization

    public Canvas[] canvasToDeactivate;
    public Canvas canvasToActivate;


	void Start () 
    {
        int firstStartUp = PlayerPrefs.GetInt("firstStartUp");
        if(firstStartUp == 0)
        {
            if(canvasToDeactivate != null)
            {
                foreach(Canvas my_canvas in canvasToDeactivate)
                {
                    my_canvas.enabled = false;
                }
            }

            if(canvasToActivate != null)
            {
                canvasToActivate.enabled = true;
            }


            PlayerPrefs.SetInt("firstStartUp", 1);

        }

	}

}
