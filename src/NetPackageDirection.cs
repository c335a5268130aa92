/// <summary>
/// Sets the direction a package may travel: Both, ToServer only or ToClient only.
/// </summary>
public enum NetPackageDirection
{
  Both,
  ToServer,
  ToClient,
}
