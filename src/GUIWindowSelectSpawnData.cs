/*
 * Controls the NGUI respawn window. The constructor finds its labels and two buttons by path and
 * registers this object as the buttons' click handler. OnOpen shows a finding-positions message
 * and hides the buttons. Update then waits about a second and afterwards checks in order: pending
 * waiting text, too few displayed chunks, distant terrain not ready, and active spawn choice with
 * local spawn points, which reveals the buttons; if none applies it closes. A click records in
 * IsSpawnOnBedroll whether the bedroll button was used, then closes the window.
 */
using System;
using UnityEngine;

public class GUIWindowSelectSpawnData : GUIWindowNGUI, INGuiButtonOnClick
{
	private GameManager gameManager;

	private bool bFlag;

	private UILabel messageLabel;

	private UILabel headingLabel;

	private UIButton spawnDataButton;

	private UIButton spawnBedrollButton;

	private bool bChooseSpawnPositionActive;

	public bool IsSpawnOnBedroll;

	private float waitTime;

	private KeyCode[] keyCodes;

	private string waitingText = string.Empty;

	public GUIWindowSelectSpawnData(GameManager _gm) : base(EnumNGUIWindow.Respawn)
	{
		gameManager = _gm;
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Respawn);
		headingLabel = window.Find("Menu/Texts/Heading").GetComponent<UILabel>();
		messageLabel = window.Find("Message/LabelZombies").GetComponent<UILabel>();
		spawnDataButton = window.Find("Menu/Spawndata/ButtonSpawnData").GetComponent<UIButton>();
		spawnDataButton.transform.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		spawnBedrollButton = window.Find("Menu/Spawndata/ButtonSpawnBedroll").GetComponent<UIButton>();
		spawnBedrollButton.transform.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		keyCodes = (KeyCode[])Enum.GetValues(typeof(KeyCode));
	}

	public void SetChooseSpawnPositionActive(bool _bActive)
	{
		bChooseSpawnPositionActive = _bActive;
	}

	public override void Update()
	{
		base.Update();
		if (!gameManager.gameStateManager.IsGameStarted())
		{
			return;
		}
		// Once the game state reaches Game, the window closes regardless of the spawn choice.
		if (GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.Game)
		{
			windowManager.Close(this);
			return;
		}
		// OnOpen sets this to 1, so about one second of frames pass before any checks run.
		if (waitTime > 0f)
		{
			waitTime -= Time.deltaTime;
			return;
		}
		int displayedChunkGameObjectsCount = gameManager.World.m_ChunkManager.GetDisplayedChunkGameObjectsCount();
		// The threshold is the view distance squared minus 10: a view distance of 7 needs 39
		// displayed chunk objects.
		int minDisplayedChunks = GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance) * GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance) - 10;
		// A pending text is shown once and then cleared, so on later frames the chunk and terrain
		// checks can replace it.
		if (waitingText != string.Empty && waitingText != messageLabel.text)
		{
			messageLabel.text = waitingText;
			waitingText = string.Empty;
		}
		else if (displayedChunkGameObjectsCount < minDisplayedChunks)
		{
			// Only non-server peers get the loading-chunks message; the server just waits.
			if (!Steam.Network.IsServer)
			{
				messageLabel.text = Localization.Get("xuiLoadingChunks", string.Empty);
			}
		}
		else if (DistantTerrain.Instance != null && !DistantTerrain.Instance.IsTerrainReady)
		{
			// Only clients get a message here; the other peers wait without a text change.
			if (Steam.Network.IsClient)
			{
				messageLabel.text = "Ó≤åÔ∏èÓ¶†Ó¨∂Ó†§ÓÅëÔ∏èÓ†¶ÓÅëÓ¶∞ÓÅëÔ∏èÓß°Óßû";
			}
		}
		else if (bChooseSpawnPositionActive && gameManager.World != null && gameManager.World.GetLocalPlayer() != null && gameManager.World.GetLocalPlayer().SpawnPoints.Count > 0)
		{
			messageLabel.gameObject.SetActive(value: false);
			headingLabel.gameObject.SetActive(value: true);
			spawnDataButton.gameObject.SetActive(value: true);
			spawnBedrollButton.gameObject.SetActive(value: true);
		}
		else
		{
			// Reached when loading is done and no spawn choice is offered, so the respawn runs
			// with IsSpawnOnBedroll still as OnOpen set it.
			windowManager.Close(this);
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		waitTime = 1f;
		// Defaults to true on open, so any close other than the spawn-data button leaves bedroll
		// spawning selected.
		IsSpawnOnBedroll = true;
		messageLabel.gameObject.SetActive(value: true);
		messageLabel.text = Localization.Get("xuiSpawnFindingPositions", string.Empty);
		headingLabel.gameObject.SetActive(value: false);
		spawnDataButton.gameObject.SetActive(value: false);
		spawnBedrollButton.gameObject.SetActive(value: false);
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		// True only when the bedroll button was clicked; the spawn-data button sets it to false.
		IsSpawnOnBedroll = _t == spawnBedrollButton.transform;
		windowManager.Close(this);
	}

	public void SetWaitingText(string _text)
	{
		waitingText = _text;
	}
}
