/*
 * Severity of a log message: Info 0, Warning 1 and Error 2.
 */
namespace InControl
{
  public enum LogMessageType
  {
    Info,
    Warning,
    Error
  }
}
