/*
 * Scales the parent LODGroup's size for small trees, subscribing only to settings changes. Every
 * quality value from 0 to 3 picks 0.1, so small trees always use a tenth of their stored base size
 * and switch to lower detail at a short range. Any other quality value keeps the previous scale,
 * which starts at 1. The base size is stored once, so repeated updates never compound.
 */
using UnityEngine;

public class SpeedTreeSmallLODController : MonoBehaviour, IGamePrefsChangedListener
{
	private void Start()
	{
		if (this.LOD != null)
		{
			return;
		}
		this.LOD = base.gameObject.GetComponentInParent<LODGroup>();
		if (this.LOD != null)
		{
			this.LODsize = this.LOD.size;
		}
	}

	protected void OnEnable()
	{
		if (this.LOD == null)
		{
			this.LOD = base.gameObject.GetComponentInParent<LODGroup>();
			if (this.LOD != null)
			{
				this.LODsize = this.LOD.size;
			}
		}
		if (this.LOD == null)
		{
			return;
		}
		GamePrefs.AddChangeListener(this);
		this.OnGamePrefChanged(EnumGamePrefs.OptionsTreeQuality);
	}

	protected void OnDisable()
	{
		if (this.LOD == null)
		{
			return;
		}
		GamePrefs.RemoveChangeListener(this);
	}

	public void OnGamePrefChanged(EnumGamePrefs _enum)
	{
		if (this.LOD == null)
		{
			this.LOD = base.gameObject.GetComponentInParent<LODGroup>();
			if (this.LOD != null)
			{
				this.LODsize = this.LOD.size;
			}
		}
		if (this.LOD == null)
		{
			return;
		}
		if (_enum == EnumGamePrefs.OptionsTreeQuality)
		{
			int @int = GamePrefs.GetInt(EnumGamePrefs.OptionsTreeQuality);
			if (@int != 0)
			{
				if (@int != 1)
				{
					if (@int != 2)
					{
						if (@int == 3)
						{
							this.LODScale = 0.1f;
						}
					}
					else
					{
						this.LODScale = 0.1f;
					}
				}
				else
				{
					this.LODScale = 0.1f;
				}
			}
			else
			{
				this.LODScale = 0.1f;
			}
		}
		if (this.LOD)
		{
			// Example: a stored base size of 4 becomes 0.4.
			this.LOD.size = this.LODsize * this.LODScale;
		}
	}

	private LODGroup LOD;

	protected float LODScale = 1f;

	private float LODsize = 1f;
}
