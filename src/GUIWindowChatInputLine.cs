/*
 * Gives focus to the chat input while the window is open. Opening shows the whole chat panel,
 * selects its input field, closes the console window, and opens the debug window if it is
 * registered but closed. Releasing the first player's Cancel action closes the window, which then
 * hides the chat panel except its text.
 */
using UnityEngine;

	public class GUIWindowChatInputLine : GUIWindow
	{
		public static string ID = typeof(GUIWindowChatInputLine).Name;
		private int lineIndex;
		private string inputText;
		private NGuiWindowChat chatWindow;

		public GUIWindowChatInputLine(GameManager _gm) : base(GUIWindowChatInputLine.ID, 0, 0, false)
		{
			// The chat panel is looked up only once, here, so it must already exist in the scene
			// when the window is built.
			this.chatWindow = (GameObject.FindObjectOfType(typeof(NGuiWindowChat)) as NGuiWindowChat);
		}

		public override void OnGUI(bool _inputActive)
		{
		}

		public override void Update()
		{
			if (PlayerInputManager.Instance.PlayerList[0].GUIActions.Cancel.WasReleased)
			{
				base.windowManager.Close(this);
			}
		}

		public override void OnOpen()
		{
			this.chatWindow.ShowAll();
			this.chatWindow.chatInput.isSelected = true;
			base.OnOpen();
			if (GameManager.Instance.windowManager.IsWindowOpen("ConsoleWindow"))
			{
				GameManager.Instance.windowManager.Close("ConsoleWindow");
			}
			if (GameManager.Instance.windowManager.Contains("GUIWindowDebug"))
			{
				if (!GameManager.Instance.windowManager.IsWindowOpen("GUIWindowDebug"))
				{
					GameManager.Instance.windowManager.Open("GUIWindowDebug", false, false, true);
				}
			}
		}

		public override void OnClose()
		{
			// The panel is hidden before the base close runs, mirroring OnOpen, which selects the
			// input before the base open.
			this.chatWindow.HideAllButText();
			base.OnClose();
		}
	}
