/*
 * Drives a single player reflection probe through static state, so SetReflectionSettings can be
 * called from anywhere once Start has run. Start stores the probe and instance, disables rendering
 * where cubemap rendering is unsupported, and applies the saved reflection options. Update then
 * renders the probe on a timer set by RefreshRate, starting a new render only after the previous
 * one has finished.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof (ReflectionProbe))]
public class PlayerReflectionProbe : MonoBehaviour
{
  public int RefreshRate = 30;
  private static ReflectionProbe probe;
  private static PlayerReflectionProbe instance;
  private int renderId = -1;
  private float nextRenderTime;
  private static bool _disableProbeImage;

  protected void Start()
  {
    PlayerReflectionProbe.probe = this.GetComponent<ReflectionProbe>();
    if (!SystemInfo.supportsRenderToCubemap)
    {
      PlayerReflectionProbe.probe.enabled = false;
      PlayerReflectionProbe._disableProbeImage = true;
    }
    PlayerReflectionProbe.instance = this;
    // The options are applied after instance is set, because SetReflectionSettings returns early
    // while instance is null.
    PlayerReflectionProbe.SetReflectionSettings(GamePrefs.GetInt(EnumGamePrefs.OptionsReflectionQuality), GamePrefs.GetBool(EnumGamePrefs.OptionsReflectedShadows));
  }

  protected void Destroy()
  {
    PlayerReflectionProbe.instance = (PlayerReflectionProbe) null;
    PlayerReflectionProbe.probe = (ReflectionProbe) null;
  }

  protected void Update()
  {
    if (PlayerReflectionProbe.probe == null || PlayerReflectionProbe._disableProbeImage)
      return;
    // A renderId of -1 means no render is pending, so the first check does not wait on the probe.
    if ((double) Time.realtimeSinceStartup > (double) this.nextRenderTime && (this.renderId == -1 || PlayerReflectionProbe.probe.IsFinishedRendering(this.renderId)))
    {
      this.renderId = PlayerReflectionProbe.probe.RenderProbe();
      // The interval works out to 1/RefreshRate seconds, for example 0.1 s at 10. It uses real
      // time, so the time scale does not change it.
      this.nextRenderTime = Time.realtimeSinceStartup + 1000f / (float) this.RefreshRate * (1f / 1000f);
    }
  }

  public static void SetReflectionSettings(int qualityLevel, bool bReflectedShadows)
  {
    if (PlayerReflectionProbe.probe == null || PlayerReflectionProbe.instance == null || !SystemInfo.supportsRenderToCubemap)
      return;
    // Resetting renderId lets the next Update render at once instead of waiting on a render
    // started under the old settings.
    PlayerReflectionProbe.instance.renderId = -1;
    PlayerReflectionProbe.probe.timeSlicingMode = ReflectionProbeTimeSlicingMode.IndividualFaces;
    PlayerReflectionProbe.probe.refreshMode = ReflectionProbeRefreshMode.ViaScripting;
    // Quality 0 disables both the probe and the Update rendering.
    PlayerReflectionProbe._disableProbeImage = qualityLevel == 0;
    PlayerReflectionProbe.probe.enabled = qualityLevel != 0;
    Shader.SetGlobalFloat(A.IT.CC(175032), qualityLevel == 0 ? 0.0f : 1f);
    switch (qualityLevel)
    {
      case 0:
        PlayerReflectionProbe.instance.RefreshRate = 1;
        return;
      case 1:
        PlayerReflectionProbe.instance.RefreshRate = 2;
        // ORing in 1 always keeps layer 0 in the culling mask.
        PlayerReflectionProbe.probe.cullingMask = LayerMask.GetMask(A.IT.CC(175061)) | 1;
        PlayerReflectionProbe.probe.farClipPlane = 20f;
        // Shadows appear in reflections only when reflected shadows are enabled.
        PlayerReflectionProbe.probe.shadowDistance = bReflectedShadows ? 6f : 0.0f;
        break;
      case 2:
        PlayerReflectionProbe.instance.RefreshRate = 5;
        // Higher levels add layers, push the far clip plane out and lengthen shadow distance.
        PlayerReflectionProbe.probe.cullingMask = LayerMask.GetMask(A.IT.CC(175092), A.IT.CC(175061)) | 1;
        PlayerReflectionProbe.probe.farClipPlane = 35f;
        PlayerReflectionProbe.probe.shadowDistance = bReflectedShadows ? 8f : 0.0f;
        break;
      case 3:
        PlayerReflectionProbe.instance.RefreshRate = 10;
        PlayerReflectionProbe.probe.cullingMask = LayerMask.GetMask(A.IT.CC(171371), A.IT.CC(175103), A.IT.CC(175092), A.IT.CC(175061)) | 1;
        PlayerReflectionProbe.probe.farClipPlane = 50f;
        PlayerReflectionProbe.probe.shadowDistance = bReflectedShadows ? 10f : 0.0f;
        break;
      default:
        // Levels above 3, and negative levels, render all faces every frame.
        PlayerReflectionProbe.probe.timeSlicingMode = ReflectionProbeTimeSlicingMode.AllFacesAtOnce;
        PlayerReflectionProbe.probe.refreshMode = ReflectionProbeRefreshMode.EveryFrame;
        PlayerReflectionProbe.instance.RefreshRate = 10;
        PlayerReflectionProbe.probe.cullingMask = LayerMask.GetMask(A.IT.CC(175114), A.IT.CC(113809), A.IT.CC(171371), A.IT.CC(175103), A.IT.CC(175092), A.IT.CC(175061)) | 1;
        PlayerReflectionProbe.probe.farClipPlane = 50f;
        PlayerReflectionProbe.probe.shadowDistance = bReflectedShadows ? 10f : 0.0f;
        break;
    }
  }
}
