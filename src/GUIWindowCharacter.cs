/*
 * Opens the character panel with a refreshed preview and the bag, playing a sound. Closing hides
 * both, with the matching close sound.
 */
using UnityEngine;

	public class GUIWindowCharacter : GUIWindow
	{
		public static string ID = typeof(GUIWindowCharacter).Name;
		private GameManager gameManager;

		public GUIWindowCharacter(GameManager _gameManager) : base(GUIWindowCharacter.ID, 0, 0, false)
		{
			this.gameManager = _gameManager;
		}

		public override void OnOpen()
		{
			base.OnOpen();
			Audio.Manager.BroadcastPlay("UIOpenWindow");
			// The panel returned by Open must carry NGuiWdwCharacter, since its preview is
			// refreshed straight away.
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.Character).GetComponent<NGuiWdwCharacter>().UpdatePreview();
			// OpenBag is passed true here, while the campfire and chest windows pass false.
			this.gameManager.windowManager.OpenBag(true);
		}

		public override void OnClose()
		{
			Audio.Manager.BroadcastPlay("UICloseWindow");
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Character);
			this.gameManager.windowManager.CloseBag();
		}
	}
