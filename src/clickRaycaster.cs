/*
 * Turns a fresh mouse or touch press into a physics raycast from my_camera. When the hit
 * collider's object is tagged "EventButton", it sends that object the OnBoxClick message.
 */
using UnityEngine;

public class clickRaycaster : MonoBehaviour {


    public Camera my_camera;
    private Vector2 mousePosition;
    private float actualYposition;
    private bool mouseTouchActive;
    private bool oldMouseTouch;

    /// <summary>
    /// Fraction of the screen, measured down from the top, where a press counts; 1 accepts the
    /// whole screen.
    /// </summary>
    private float topsizePercent = 1;


    private float screenYResolution;
    private RaycastHit hit;
    private bool hasRayHit;


	// Use this for initialization
	void Start () {
        screenYResolution = Screen.height;
	}
	
	// Update is called once per frame
	void Update () {


        mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // 0 at the top edge and 1 at the bottom; uses the screen height read once in Start.
        actualYposition = 1f - (mousePosition.y / screenYResolution);
        

        if(Input.GetMouseButtonDown(0))
        {
            mouseTouchActive = true;
        }
        else if(Input.GetMouseButtonUp(0))
        {
            mouseTouchActive = false;
        }

        
        // Only the frame where the press begins counts, so holding the button does not repeat
        // clicks.
        if((!oldMouseTouch && mouseTouchActive) && (actualYposition <= topsizePercent))
        {
            doClick();
        }


        oldMouseTouch = mouseTouchActive;

	}

    private void doClick()
    {
        Ray ray = my_camera.ScreenPointToRay(Input.mousePosition);

        hasRayHit = Physics.Raycast(ray, out hit);
        
        if(hasRayHit)
        {
            Transform my_transform = hit.transform;


            if (my_transform != null)
            {

                if (hit.collider.gameObject.tag == "EventButton")
                {
                    hit.collider.gameObject.SendMessage("OnBoxClick");
                } 
            }
        }
    }
}
