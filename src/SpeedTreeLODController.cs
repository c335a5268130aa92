/*
 * Scales the parent LODGroup's size by a factor taken from the tree-quality setting, so trees
 * switch to lower detail farther away at higher quality. The LODGroup's own size is stored once
 * when the group is first found, and every update multiplies that stored base, so repeated changes
 * never compound. Enabling subscribes to settings and debug-menu changes and applies the current
 * quality at once; disabling unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedTreeLODController : MonoBehaviour, IGamePrefsChangedListener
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
		GUIWindowInGameDebugMenu.AddChangeListener(this);
		GamePrefs.AddChangeListener(this);
		// Applies the current quality now, since a change event may never come.
		this.OnGamePrefChanged(EnumGamePrefs.OptionsTreeQuality);
	}

	protected void OnDisable()
	{
		if (this.LOD == null)
		{
			return;
		}
		GamePrefs.RemoveChangeListener(this);
		GUIWindowInGameDebugMenu.RemoveChangeListener(this);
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
			if (@int == 0)
			{
				this.LODScale = 0.26f;
			}
			else if (@int == 1)
			{
				this.LODScale = 0.54f;
			}
			else if (@int == 2)
			{
				this.LODScale = 1.55f;
			}
			else if (@int == 3)
			{
				this.LODScale = 5f;
			}
		}
		// Runs for every pref change, reapplying the last scale; a quality outside 0 to 3 keeps
		// the previous scale, initially 1. Example: base size 10 at quality 2 gives 15.5.
		this.LOD.size = this.LODsize * this.LODScale;
	}

	private LODGroup LOD;

	protected float LODScale = 1f;

	private float LODsize = 1f;
}
