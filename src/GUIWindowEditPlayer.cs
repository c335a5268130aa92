/*
 * Picks a player skin texture in the constructor. It loads every Texture2D from a Resources folder
 * and uses the index saved in PlayerPrefs, or a random one when none is saved. Point filtering is
 * then set on the chosen texture. The other overrides do nothing beyond the base call.
 */
using System;
using UnityEngine;

public class GUIWindowEditPlayer : GUIWindow
{
	private UnityEngine.Object[] skins;

	private Texture2D skinTexture;

	private int skinIndex;

	public static string ID = typeof(GUIWindowEditPlayer).Name;

	public GUIWindowEditPlayer() : base(ID, 450, 500, true)
	{
		this.skins = GUIWindowEditPlayer.LoadSkinsList();
		if (PlayerPrefs.HasKey(EncodedStrings.Get(275051)))
		{
			this.skinIndex = PlayerPrefs.GetInt(EncodedStrings.Get(275051));
		}
		else
		{
			// The int overload of Random.Range excludes its upper bound, so the result stays below
			// the skin count.
			this.skinIndex = UnityEngine.Random.Range(0, this.skins.Length);
		}
		// A saved index past the end of the list falls back to the first skin.
		if (this.skinIndex >= this.skins.Length)
		{
			this.skinIndex = 0;
		}
		this.skinTexture = (Texture2D)this.skins[this.skinIndex];
		this.skinTexture.filterMode = FilterMode.Point;
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
	}

	public override void Update()
	{
	}

	public static UnityEngine.Object[] LoadSkinsList()
	{
		return Resources.LoadAll(EncodedStrings.Get(275040), typeof(Texture2D));
	}

	public override void OnOpen()
	{
	}

	public override void OnClose()
	{
	}
}
