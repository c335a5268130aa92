/*
 * Log entry that pairs the message text with a LogMessageType.
 */
namespace InControl
{
  public struct LogMessage
  {
    public string text;
    public LogMessageType type;
  }
}
