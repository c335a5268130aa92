/*
 * The result of a ray cast into the world: whether it hit, the hit (and the first block hit), the
 * last free block before it, the ray, and the tag and transform of what was hit.
 */
using UnityEngine;

public class WorldRayHitInfo
{
	public bool bHitValid;

	public HitInfoDetails hit = new HitInfoDetails();

	public HitInfoDetails fmcHit = new HitInfoDetails();

	public Vector3i lastBlockPos;

	public Ray ray;

	public string tag = string.Empty;

	public Transform transform;

	public void Clear()
	{
		this.bHitValid = false;
		this.hit = new HitInfoDetails();
		this.fmcHit = new HitInfoDetails();
		this.tag = string.Empty;
		this.transform = null;
	}

	public WorldRayHitInfo Clone()
	{
		WorldRayHitInfo clone = (WorldRayHitInfo)this.MemberwiseClone();
		clone.hit = this.hit.Clone();
		clone.fmcHit = this.fmcHit.Clone();
		return clone;
	}
}
