/*
 * A terrain module: a height for every point of the map, at the scale of the terrain detail
 * spacing, once a seed is set.
 */
using UnityEngine;

public abstract class TGMAbstract
{
	public bool IsSeedSet;

	public abstract void SetSeed(int _seed);

	public abstract float GetValue(float _x, float _z, float _biomeIntens);

	/// <summary>
	/// The surface normal from the heights one block to the side in x and z; _x and _z are scaled
	/// like the arguments of GetValue.
	/// </summary>
	public Vector3 GetNormal(float _x, float _z, float _biomeIntens)
	{
		float step = RWG2.RWGCore.TerrainDetailSpacing;
		float h = GetValue(_x, _z, _biomeIntens);
		float hx = GetValue(_x + step, _z, _biomeIntens);
		float hz = GetValue(_x, _z + step, _biomeIntens);
		return new Vector3(h - hx, 1f, h - hz).normalized;
	}
}
