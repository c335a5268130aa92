/*
 * Flips a visibility flag whenever more than blinkTimeMS has passed since the last flip, so
 * callers can blink an element by polling Draw with the current time.
 */
using UnityEngine;

public class GUIBlinker
{
    public GUIBlinker(float _ms)
    {
        this.blinkTimeMS = _ms;
    }

    public bool Draw(float _curTime)
    {
        if (_curTime - this.lastTime > this.blinkTimeMS)
        {
            this.lastTime = _curTime;
            this.blinkVisible = !this.blinkVisible;
        }
        return this.blinkVisible;
    }

    private float blinkTimeMS;

    private float lastTime;

    private bool blinkVisible = true;
}
