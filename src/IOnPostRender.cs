/// <summary>
/// Hook for code that runs in a post-render step and takes no arguments.
/// </summary>
public interface IOnPostRender
{
  void OnPostRender();
}
