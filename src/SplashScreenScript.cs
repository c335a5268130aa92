/*
 * Shows the splash panel, fades it out after a key press or five seconds, and then loads the main
 * menu once any disk precache has finished. Awake uses installed RAM to decide whether to
 * precache, and if so starts the DoPrecacheFiles coroutine, which reads each listed file through
 * Utils.PrecacheFile. Progress arrives in AfterCachingFile, and both methods write precachePercent
 * for the loading label. Update runs the splash state machine, and bHasWorkToDo is the only link
 * between the coroutine and the final scene load.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class SplashScreenScript : MonoBehaviour
{
    private enum SplashState
    {
        AttractMode,
        FadeOut,
        Complete
    }

    public string[] filesToPrecache;
	public Transform wdwSplashScreen;
	public Transform transformLoading;
    public float minSystemRamGbForPrecache = 5;

    private UILabel labelLoading;
    private SplashState splashState;
    private bool bHasWorkToDo;
    private string currentPrecacheFilename;
    private long numBytesToPrecache;
    private long currentFileSize;
    private long bytesProcessed;
    private float precachePercent;
    private float exitSplashAfterSecs = 0.5f;

	protected void Awake()
	{
        // Replaces any value assigned to the public field, so these names are the ones that get
        // read.
        filesToPrecache = new[] { "boot.xml", "MainMenu4.unity3d", "Terrain.unity3d", "powerlinepylon.unity3d" };

        // Dedicated servers skip both the splash and the precache and go straight to the main
        // menu.
        if (GameManager.IsDedicatedServer)
        {
            Application.LoadLevel("MainMenu");
            return;
        }

		if(transformLoading != null)
			labelLoading = transformLoading.GetComponent<UILabel>();

        GameOptionsManager.ApplyTextureQuality();
		// systemMemorySize is in megabytes, so 8192 gives 8.0 and precaches against the default of
		// 5, while 4096 gives 4.0 and skips.
		if(SystemInfo.systemMemorySize / 1024.0f >= minSystemRamGbForPrecache)
		{
	        bHasWorkToDo = true;
	        StartCoroutine( DoPrecacheFiles() );
        }
        else
        {
            Log.Out("Skipping disk precache since this system has limited ram");
        }
	}

    IEnumerator DoPrecacheFiles()
    {
        Log.Out("Precaching files from disk to populate caches");
        // The first pass sums the sizes of the files that exist, so the percentage has a fixed
        // denominator before any reading starts.
        foreach (var path in filesToPrecache)
        {
            if (File.Exists(Utils.GetApplicationPath() + "/" + path))
            {
                FileInfo info = new FileInfo(Utils.GetApplicationPath() + "/" + path);
                numBytesToPrecache += info.Length;
            }
        }
		
		foreach(string filePath in filesToPrecache)
		{
			if(File.Exists(Utils.GetApplicationPath() + "/" + filePath))
			{
				FileInfo info = new FileInfo(Utils.GetApplicationPath() + "/" + filePath);
				currentPrecacheFilename = filePath;
				Log.Out("  "+currentPrecacheFilename);
				
				currentFileSize = 0;

                // Yielding on the nested coroutine holds this loop until the file has been read;
                // AfterCachingFile receives partial progress meanwhile.
                yield return StartCoroutine(Utils.PrecacheFile(Utils.GetApplicationPath() + "/" + filePath, 50, AfterCachingFile));

                bytesProcessed += info.Length;
				precachePercent = (float)bytesProcessed / (float)numBytesToPrecache;
			}
            else
            {
                Log.Out("  (no file: " + filePath + ")");
            }
		}
        bHasWorkToDo = false;
        Log.Out("Precacheing complete");
    }

    void AfterCachingFile(float _percentFileComplete, long _currentFileSize, long _currentTotalSize)
    {
        currentFileSize = _currentFileSize;
        // bytesProcessed counts only finished files, so adding the current file's progress gives
        // the overall fraction: with 200 MB in total, 50 MB finished and 25 MB into the next file,
        // (50+25)/200 = 0.375.
        precachePercent = (bytesProcessed + currentFileSize) / (float)numBytesToPrecache;
    }

	protected void OnEnable()
	{
        wdwSplashScreen.gameObject.SetActive(true);
	}
	
	protected void Update()
	{
		switch (splashState)
		{
            case SplashState.AttractMode:
                // Time.timeSinceLevelLoad is measured from when this scene loaded, so the five
                // seconds start then.
                if (Input.anyKey || Time.timeSinceLevelLoad > 5f)
                {
					wdwSplashScreen.GetComponent<NGuiPanelFade>().StartFadeOut();
					if(transformLoading != null)
						transformLoading.gameObject.SetActive(true);
					splashState = SplashState.FadeOut;
                }
                break;
		    case SplashState.FadeOut:
                if (exitSplashAfterSecs > 0f)
                {
                    exitSplashAfterSecs -= Time.deltaTime;
                    if (exitSplashAfterSecs <= 0f)
                    {
                        splashState = SplashState.Complete;
                    }
                }
                break;
            case SplashState.Complete:
                // Stays in this state, possibly for many frames, until the coroutine clears
                // bHasWorkToDo; on low-RAM machines the flag is never set, so loading begins at
                // once.
                if (!bHasWorkToDo)
                {
                    Log.Out("start Load of MainMenu");
                    Application.LoadLevel("MainMenu");
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        if (labelLoading != null)
        {
            if (bHasWorkToDo)
            {
                labelLoading.text = string.Format(Localization.Get("xuiPleaseWait_DiskCache"),(precachePercent * 100));
            }
            else
            {
				labelLoading.text = string.Format(Localization.Get("xuiPleaseWait"));
            }
        }

    }

    protected void OnGUI()
    {
        // A fully transparent colour keeps the label drawn but invisible.
        GUI.contentColor = new Color(0f, 0f, 0f, 0f);
        GUILayout.Label("OnGUI forces D3D Device to be non-null.  This reduces client lag from other API");
    }
}
