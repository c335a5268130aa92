using UnityEngine;


public class ScreenshotData : MonoBehaviour {

	// Use this for initialization
	public void Start () {
    
    }
	
	// Update is called once per frame
	public void Update () {
	
	}


    public void OnGUI()
    {
        if (GameManager.Instance != null)
        {

            if (GUIWindowManager.IsHUDEnabled() && !GameManager.Instance.ShowBackground())
            {
                GUI.Label(new Rect(10, 10, 200, 20), GameManager.Instance.backgroundColor.ToString());
            }
        }
    }
}
