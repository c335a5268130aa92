/*
 * Shows the campfire UI and ties it to one campfire entity. On open it marks the entity as in use,
 * points the slot grids at it, and opens either the normal panel or, in edit mode, the editor
 * panel, together with the bag. Closing undoes each step and asks the game manager to release the
 * server lock on the block. SetTileEntityCampfire must be called before opening or closing,
 * because both paths use the stored entity.
 */
using UnityEngine;

	public class GUIWindowCampfire : GUIWindow
	{
		public static string ID = typeof(GUIWindowCampfire).Name;
		private TileEntityCampfire tileEntityCampfire;
		private string campfireName;
		private Transform windowTransform;
		private GameManager gameManager;

		public GUIWindowCampfire(GameManager _gm) : base(GUIWindowCampfire.ID, 0, 0, false)
		{
			this.gameManager = _gm;
		}

		public void SetTileEntityCampfire(TileEntityCampfire _te)
		{
			this.tileEntityCampfire = _te;
		}

		public override void OnOpen()
		{
			Audio.Manager.BroadcastPlay("UIOpenWindow");
			// The access flag is set before the grids are bound, and OnClose clears it before they
			// are unbound.
			this.tileEntityCampfire.SetUserAccessing(true);
			this.setTEToGrids(this.tileEntityCampfire);
			if (!this.gameManager.IsEditMode())
			{
				NGUIWindowManager.Instance.Open(EnumNGUIWindow.Campfire);
			}
			else
			{
				Transform editorWindow = NGUIWindowManager.Instance.Open(EnumNGUIWindow.CampfireEditor);
			}
			base.windowManager.OpenBag(false);
		}

		/// <summary>
		/// Binds each slot grid found under the Campfire panel to the given entity; passing null on
		/// close unbinds them. Any missing panel or grid is skipped, and only the Campfire panel is
		/// searched, whichever mode is active. Slot 3 is also linked to the Slot 2 grid as its
		/// input grid.
		/// </summary>
		protected void setTEToGrids(TileEntityCampfire _te)
		{
			Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Campfire);
			if (window == null)
			{
				return;
			}
			Transform slot1Grid = window.Find("Slot1Grid");
			if (slot1Grid && slot1Grid.GetComponent<NGuiInvGridCampfire>() != null)
			{
				slot1Grid.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
			}
			Transform slot2Grid = window.Find("Slot2Grid");
			if (slot2Grid && slot2Grid.GetComponent<NGuiInvGridCampfire>() != null)
			{
				slot2Grid.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
			}
			Transform slot3Grid = window.Find("Slot3Grid");
			if (slot3Grid && slot3Grid.GetComponent<NGuiInvGridCampfire>() != null)
			{
				slot3Grid.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
				slot3Grid.GetComponent<NGuiInvGridCampfire>().SetInputGrid(slot2Grid.GetComponent<NGuiInvGridCampfire>());
			}
			Transform slot4Grid = window.Find("Slot4Grid");
			if (slot4Grid && slot4Grid.GetComponent<NGuiInvGridCampfire>() != null)
			{
				slot4Grid.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
			}
		}

		public override void OnClose()
		{
			Audio.Manager.BroadcastPlay("UICloseWindow");
			this.tileEntityCampfire.SetUserAccessing(false);
			this.setTEToGrids(null);
			if (!this.gameManager.IsEditMode())
			{
				NGUIWindowManager.Instance.Close(EnumNGUIWindow.Campfire);
			}
			else
			{
				NGUIWindowManager.Instance.Close(EnumNGUIWindow.CampfireEditor);
			}
			// The lock is released using the entity's GetClrIdx value, its world position and its
			// entity id, after the panel is closed and the grids are unbound.
			Vector3i blockPos = this.tileEntityCampfire.ToWorldPos();
			this.gameManager.TEUnlockServer(this.tileEntityCampfire.GetClrIdx(), blockPos, this.tileEntityCampfire.entityId);
			base.windowManager.CloseBag();
		}
	}
