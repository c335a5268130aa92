/*
 * ShouldSend decides whether voice data goes out; OnInspectorGUI draws the editor view.
 */
namespace RalriVel.USpeak.Interface
{
  public interface IUSpeakTalkController
  {
    void OnInspectorGUI();

    bool ShouldSend();
  }
}
