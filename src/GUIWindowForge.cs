/*
 * Connects a forge tile entity to the NGUI forge window. SetTileEntityForge must be called before
 * OnOpen, which marks the tile entity as in use, plays a sound, points each grid of the window at
 * it, and opens the window and the bag. OnClose undoes these steps: it clears the grids, closes
 * the window, calls TEUnlockServer for the tile entity and closes the bag.
 */
using UnityEngine;

public class GUIWindowForge : GUIWindow
{
	private TileEntityForge tileEntityForge;

	private string reservedText;

	private GameManager gameManager;

	public static string ID = typeof(GUIWindowForge).Name;

	public GUIWindowForge(GameManager _gm) : base(ID, 0, 0, false)
	{
		this.gameManager = _gm;
	}

	public void SetTileEntityForge(TileEntityForge _te)
	{
		this.tileEntityForge = _te;
	}

	public override void OnOpen()
	{
		this.tileEntityForge.SetUserAccessing(true);
		Audio.Manager.BroadcastPlay(EncodedStrings.Get(275072));
		this.setGridsTileEntity(this.tileEntityForge);
		Transform window = NGUIWindowManager.Instance.Open(EnumNGUIWindow.Forge);
		this.windowManager.OpenBag(false);
	}

	private void setGridsTileEntity(TileEntityForge _te)
	{
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Forge);
		// When the forge window does not exist, no grid is bound.
		if (window == null)
		{
			return;
		}
		// Each of the four children is bound only if it exists and carries an NGuiInvGridForge, so
		// a missing grid is skipped without error.
		Transform transform = window.Find(EncodedStrings.Get(273217));
		if (transform != null && transform.GetComponent<NGuiInvGridForge>() != null)
		{
			transform.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
		Transform transform2 = window.Find(EncodedStrings.Get(273232));
		if (transform2 != null && transform2.GetComponent<NGuiInvGridForge>() != null)
		{
			transform2.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
		Transform transform3 = window.Find(EncodedStrings.Get(275105));
		if (transform3 != null && transform3.GetComponent<NGuiInvGridForge>() != null)
		{
			transform3.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
		Transform transform4 = window.Find(EncodedStrings.Get(273270));
		if (transform4 != null && transform4.GetComponent<NGuiInvGridForge>() != null)
		{
			transform4.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
		}
	}

	public override void OnClose()
	{
		this.tileEntityForge.SetUserAccessing(false);
		Audio.Manager.BroadcastPlay(EncodedStrings.Get(275120));
		// Passing null unbinds the grids; the tile entity field itself stays set, so the unlock
		// call below can still read its cluster index, position and entity id.
		this.setGridsTileEntity(null);
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.Forge);
		this.gameManager.TEUnlockServer(this.tileEntityForge.GetClrIdx(), this.tileEntityForge.ToWorldPos(), this.tileEntityForge.entityId);
		this.windowManager.CloseBag();
	}
}
