/*
 * Holds static references to the night-vision component and the light on the camera named
 * FPCamera_NGUI(Clone), and switches both together when asked for the nightvision effect.
 */
using UnityEngine;

public class NightVisionEffectManager : MonoBehaviour
{
    private static NightVision fpCameraNV = null; 
    private static Light fpCameraLight = null; 

    public static void Init()
    {
        // Clearing first means Find sets both anew and leaves them disabled.
        fpCameraNV = null;
        fpCameraLight = null;
        Find(); 
    }

    private static void Find()
    {
		Camera[] cameras = Camera.allCameras; 
        for (int i = 0; i < cameras.Length; i++)
        {
            // Every matching camera has its components disabled, and the last match supplies the
            // stored references.
            if (cameras[i].name == "FPCamera_NGUI(Clone)")
            {
                fpCameraNV = cameras[i].GetComponent<NightVision>();
                if (fpCameraNV)
                {
                    fpCameraNV.enabled = false;
                }

                fpCameraLight = cameras[i].GetComponent<Light>(); 
                if (fpCameraLight)
                {
                    fpCameraLight.enabled = false; 
                }
            }
        }
    }

    public static void SetEffect(string _effectName, bool _bOn)
    {
		// A missing reference starts a new search, which disables whatever it finds before the
		// requested state is applied.
		if (fpCameraNV == null || fpCameraLight == null) 
        {
            Find(); 
        }

        if (_effectName.ToLower().Equals("nightvision".ToLower()))
        {
            if (fpCameraNV)
            {
                fpCameraNV.enabled = _bOn;
            }
            if (fpCameraLight)
            {
                fpCameraLight.enabled = _bOn;
            }
        }
    }
}
