/*
 * Receives serialized voice audio bytes and an int value for initializing settings.
 */
namespace RalriVel.USpeak.Interface
{
  public interface ISpeechDataHandler
  {
    void USpeakOnSerializeAudio(byte[] data);

    void USpeakInitializeSettings(int data);
  }
}
