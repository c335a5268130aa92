/// <summary>
/// RPC kind stored as one byte; OnActivateItem is its only value, which is zero.
/// </summary>
public enum SimpleRPCType : byte
{
  OnActivateItem,
}
