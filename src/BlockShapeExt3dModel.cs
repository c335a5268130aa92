/// <summary>
/// A block drawn by one of the meshes of the external models atlas.
/// </summary>
public class BlockShapeExt3dModel : BlockShape
{
}
