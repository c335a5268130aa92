/// <summary>
/// The shape of terrain blocks, whose surface follows the densities.
/// </summary>
public class BlockShapeTerrain : BlockShape
{
	public override bool IsTerrain()
	{
		return true;
	}
}
