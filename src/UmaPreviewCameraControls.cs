/*
 * Turns the preview model by horizontal mouse drag. OnHover enables dragging while the pointer is
 * over the widget, and a button release clears it. Update rotates previewBase about the up axis
 * and moves the mirror background's UV x along with it.
 */
using UnityEngine;

public class UmaPreviewCameraControls : MonoBehaviour {
public Transform previewBase;
public UITexture mirrorBackground;
private bool upWard=false;
private bool downWard=false;
private bool doScroll=false;
private Vector3 mousePos = Vector3.zero;
	// Update is called once per frame
	public void Update () {
       
		upWard = Input.GetMouseButton (0) && doScroll==true;
        
        // While not dragging, the stored position follows the cursor, so the first drag frame
        // starts at a delta of zero.
        if (!upWard)
            mousePos = Input.mousePosition;
        if (upWard)
        {
			
			Vector3 curMousePos = Input.mousePosition;
			float xMove = mousePos.x - curMousePos.x ;
            float yMove = curMousePos.y - mousePos.y;
            // Caps each frame's movement at 20; a 30 pixel jump to the left gives xMove 20,
            // turning 20 degrees and shifting the UV x by 0.1.
            xMove=Mathf.Clamp(xMove,-20f,20f);
            yMove=Mathf.Clamp(yMove,-20f,20f);
          
            mirrorBackground.uvRect = new Rect(mirrorBackground.uvRect.x - (xMove * 0.005f), mirrorBackground.uvRect.y, mirrorBackground.uvRect.width, mirrorBackground.uvRect.height);
			// The new rotation is built about the up axis only, so any tilt about the x or z axes
			// is dropped.
			previewBase.localRotation = Quaternion.AngleAxis((previewBase.localRotation.eulerAngles.y  + xMove)%360f, Vector3.up);
            mousePos = Input.mousePosition;
        }
	}
    public void OnHover(bool isOver)
    {
		doScroll=isOver;
    }
    public void OnPress(bool isDown)
    {
        if (!isDown && doScroll==true)
			doScroll=false;
    }
}
