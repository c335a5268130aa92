/// <summary>
/// Supplies light for the 3×3×3 blocks around one block while its mesh is built.
/// SetBlockCacheAndPosition must run before any read, because it sets the centre block and the
/// chunk source. Each slot is fetched from a chunk on first read and kept after that. While the
/// array is disabled, every read returns Lighting.one instead.
/// </summary>
public class Lighting3DArray : Array3DWithOffset<Lighting>
{
	static readonly int sideLength = 3;

	private INeighborBlockCache neighborBlockCache;
	private Vector3i blockPos;
	private bool[] cached = new bool[sideLength * sideLength * sideLength];

	// Stability isn't per block but promary chunk stability
	private byte stability;
	private bool isEnabled;

	public Lighting3DArray () : base (sideLength, sideLength, sideLength)
	{

	}

	public void SetEnabled (bool _bEnabled)
	{
		isEnabled = _bEnabled;
	}

	public void SetBlockCacheAndPosition (INeighborBlockCache _nBlocks, Vector3i _blockPos)
	{
		neighborBlockCache = _nBlocks;
		blockPos = _blockPos;
		// Stability is read once, at the centre block of chunk (0, 0), and is then reused for
		// every neighbour fetched later.
		stability = neighborBlockCache.GetChunk (0, 0).GetStability (_blockPos.x, _blockPos.y, _blockPos.z);
	}

	Lighting GetSunBlockColorValueAbsolute (IChunk _chunk, int _x, int _y, int _z)
	{
		// Only x and z are wrapped to chunk-local 0 to 15, so 16 becomes 0 and -1 becomes 15,
		// while y is passed through unchanged.
		_x &= 15;
		_z &= 15;
		return new Lighting (_chunk.GetLight (_x, _y, _z, Chunk.LIGHT_TYPE.SUN),
			_chunk.GetLight (_x, _y, _z, Chunk.LIGHT_TYPE.BLOCK), stability);
	}

	public override Lighting this [int _x, int _y, int _z] {
		get {
			if (isEnabled) {
				// A first read loads the slot from the chunk that the cache returns for the same
				// offsets, and later reads return the stored value.
				if (!cached [GetIndex (_x, _y, _z)]) {
					var chunk = neighborBlockCache.GetChunk (_x, _z);
					data [GetIndex (_x, _y, _z)] = GetSunBlockColorValueAbsolute (chunk, blockPos.x + _x, blockPos.y + _y, blockPos.z + _z);
				}
				return data [GetIndex (_x, _y, _z)];
			}
			return Lighting.one;
		}
		set {
			data [GetIndex (_x, _y, _z)] = value;
			// Marking the slot as cached stops a later read from overwriting the assigned value
			// with chunk light.
			cached [GetIndex (_x, _y, _z)] = true;
		}
	}
}

/// <summary>
/// Holds the light of a block and its six face neighbours in one array indexed by the order of Pos.
/// </summary>
public class LightingAround
{
	public enum Pos
	{
		Middle,
		Xm1,
		Xp1,
		Zm1,
		Zp1,
		Ym1,
		Yp1
	}

	private Lighting[] lightValues = new Lighting[7];

	public LightingAround (byte _sun, byte _block, byte _stabilityMiddle)
	{
		this [Pos.Middle] = new Lighting (_sun, _block, _stabilityMiddle);
		this [Pos.Xm1] = this [Pos.Middle];
		this [Pos.Xp1] = this [Pos.Middle];
		this [Pos.Zm1] = this [Pos.Middle];
		this [Pos.Zp1] = this [Pos.Middle];
		this [Pos.Ym1] = this [Pos.Middle];
		this [Pos.Yp1] = this [Pos.Middle];
	}

	public LightingAround (Lighting _sunBlockMiddle, Lighting _sunBlockXm1, Lighting _sunBlockXp1, Lighting _sunBlockZm1, Lighting _sunBlockZp1, Lighting _sunBlockYm1, Lighting _sunBlockYp1)
	{
		this [Pos.Middle] = _sunBlockMiddle;
		this [Pos.Xm1] = _sunBlockXm1;
		this [Pos.Xp1] = _sunBlockXp1;
		this [Pos.Zm1] = _sunBlockZm1;
		this [Pos.Zp1] = _sunBlockZp1;
		this [Pos.Ym1] = _sunBlockYm1;
		this [Pos.Yp1] = _sunBlockYp1;
	}

	public Lighting this [Pos _pos] {
		get {
			return lightValues [(int)_pos];
		}
		set {
			lightValues [(int)_pos] = value;
		}
	}
}
