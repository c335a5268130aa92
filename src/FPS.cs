/*
 * Averages a frame rate over a fixed window. Update must be called once per frame, and when the
 * window elapses it stores the mean in Counter, resets and returns true.
 */
using UnityEngine;
/// <summary>
/// Get FPS in a comfortable way !
/// </summary>
public class FPS {
    #region field
    private float frequency;
    private int counter;
    private float validTime;
    private float duration = 0.5f;
    #endregion
    #region propriety
    public FPS(float _restartTime) { duration = _restartTime; validTime = _restartTime; }
    #endregion;
    public bool Update() {
        validTime -= Time.deltaTime; // elapsed game time
        frequency += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0f; // will account to a pause
        counter++;
        if (validTime <= 0) {
            // Mean of the per-frame rates; with timeScale 1, frames of 50 and 25 give 37.5.
            Counter = frequency / counter;
            validTime = duration;
            frequency = 0;
            counter = 0;
            return true;
        }
        return false;
    }

    public float Counter;
}
