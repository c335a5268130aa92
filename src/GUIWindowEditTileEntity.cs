/*
 * Shows a single button that only closes the window. SetTileEntity ignores the tile entity it is
 * given, and the constructor only passes the window size to the base class.
 */
using UnityEngine;

public class GUIWindowEditTileEntity : GUIWindow
{
	private int reserved1;

	private int reserved2;

	private int reserved3;

	public static string ID = typeof(GUIWindowEditTileEntity).Name;

	public GUIWindowEditTileEntity(GameManager _gm) : base(ID, 240, 180, true)
	{
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		GUILayout.Space(20f);
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(20f);
		if (GUILayoutButton(EncodedStrings.Get(274817), new GUILayoutOption[0]))
		{
			this.windowManager.Close(this);
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.EndVertical();
	}

	public void SetTileEntity(TileEntity _te)
	{
	}
}
