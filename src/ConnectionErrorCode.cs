/// <summary>
/// Connection error codes, with Unknown at zero and AlreadyConnected at one.
/// </summary>
public enum ConnectionErrorCode
{
    Unknown,
    AlreadyConnected = 1
}
