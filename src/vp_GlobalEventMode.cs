/// <summary>
/// Says whether a global event must have a listener or may go out with none.
/// </summary>
public enum vp_GlobalEventMode
{
  DONT_REQUIRE_LISTENER,
  REQUIRE_LISTENER
}
