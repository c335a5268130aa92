/// <summary>
/// How data is sent: Constant, or RecordThenSend, which records before sending.
/// </summary>
public enum SendBehavior
{
  Constant,
  RecordThenSend,
}
