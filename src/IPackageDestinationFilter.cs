/// <summary>
/// Per-client test: Exclude returns true for each client that is to be excluded.
/// </summary>
public interface IPackageDestinationFilter
{
  bool Exclude(ClientInfo _cInfo);
}
