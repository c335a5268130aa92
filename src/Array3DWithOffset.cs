/*
 * A flat 3D array indexed by coordinates relative to its centre, so a 3x3x3 array takes -1..1 on
 * each axis.
 */
public class Array3DWithOffset<T>
{
	protected T[] data;

	private int dimX;

	private int dimY;

	private int offX;

	private int offY;

	private int offZ;

	public Array3DWithOffset(int _dimX, int _dimY, int _dimZ)
	{
		this.dimX = _dimX;
		this.dimY = _dimY;
		this.offX = _dimX / 2;
		this.offY = _dimY / 2;
		this.offZ = _dimZ / 2;
		this.data = new T[_dimX * _dimY * _dimZ];
	}

	protected int GetIndex(int _x, int _y, int _z)
	{
		return _x + this.offX + (_y + this.offY) * this.dimX + (_z + this.offZ) * this.dimX * this.dimY;
	}

	public virtual T this[int _x, int _y, int _z]
	{
		get
		{
			return this.data[this.GetIndex(_x, _y, _z)];
		}
		set
		{
			this.data[this.GetIndex(_x, _y, _z)] = value;
		}
	}
}
