/*
 * Caps the frame rate by sleeping the main thread in LateUpdate for the unused part of each
 * 1/TargetFPS frame.
 */
using System.Threading;
using UnityEngine;

public class WaitForTargetFPS : MonoBehaviour
{
    private float frameTime;
    public bool SkipSleepThisFrame;
    public int TargetFPS = 20;

    protected void Awake()
    {
        frameTime = 1f / TargetFPS;
    }

    protected void LateUpdate()
    {
        if (!SkipSleepThisFrame && Time.deltaTime < frameTime)
        {
            // At 20 FPS, a 30 ms frame sleeps 20 ms.
            int sleepMs = (int) ((frameTime - Time.deltaTime) * 1000f);
            Thread.Sleep(sleepMs);
        }

        SkipSleepThisFrame = false;
    }
}
