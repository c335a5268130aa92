/// <summary>
/// Callback returning a terrain height as a float for the given coordinates.
/// </summary>
public delegate float DelegateGetTerrainHeight(float x, float y, float z);
