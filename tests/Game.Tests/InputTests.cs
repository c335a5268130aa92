using System;
using System.Collections.ObjectModel;
using InControl;
using UnityEngine;
using Xunit;

// No key or controller button is ever pressed here (the engine's input reads no hardware), so a
// binding that the options listen for is never taken.
public class InputTests
{
	[Fact]
	public void InControlUpdatesTheActionSetsEveryFrame()
	{
		TestGame.Server();
		int updates = 0;
		Action<ulong, float> onUpdate = delegate
		{
			updates++;
		};
		InputManager.OnUpdate += onUpdate;
		TestGame.Frames(3);
		InputManager.OnUpdate -= onUpdate;
		Assert.Equal(3, updates);
	}

	[Fact]
	public void ControlsOptionsListenForTheClickedActionAndKeepTheBindingsWhenApplied()
	{
		TestGame.Server();
		PlayerActionsLocal player = PlayerInputManager.Instance.GetPlayer(0);
		Transform wdw = NGUIWindowManager.Instance.Open(EnumNGUIWindow.OptionsControls);
		Transform button = null;
		foreach (Transform row in wdw.FindInChilds("Bindings"))
		{
			if (row.gameObject.activeSelf && row.FindChild("LabelBindingName").GetComponent<UILabel>().text == "God")
			{
				button = row.FindChild("ButtonBinding");
			}
		}
		button.SendMessage("OnClick");
		Assert.True(player.God.IsListeningForBinding);
		Assert.True(player.ListenOptions.IncludeKeys);
		Assert.Equal("...", button.GetComponentInChildren<UILabel>().text);
		wdw.FindInChilds("LabelApply").SendMessage("OnClick");
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.OptionsControls);
		Assert.False(player.God.IsListeningForBinding);
		// The next start loads the applied bindings back (GameManager.Awake).
		string applied = player.Save();
		player.UnBindSources(BindingSourceType.KeyBindingSource);
		GameOptionsManager.LoadControls();
		Assert.Equal(applied, player.Save());
	}
}
