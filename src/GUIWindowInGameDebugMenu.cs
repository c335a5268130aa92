/*
 * Draws the in-game debug panel, whose tools act directly on the world. Nothing is drawn until the
 * game has started. The kill and teleport buttons appear only outside a dedicated server, and the
 * time, speed and global flag controls only when Steam.Network reports this instance as the
 * server. The relight and stability buttons lock the first chunk cluster and recompute its chunks,
 * while the decoration and reload actions reload all chunks and unload every entity.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class GUIWindowInGameDebugMenu : GUIWindow
{
	protected GameManager gameManager;

	/// <summary>
	/// Text of the teleport X field; it is edited in OnGUI and parsed only when the teleport button
	/// is pressed.
	/// </summary>
	private string teleportX = EncodedStrings.Get(82387);

	private string teleportZ = EncodedStrings.Get(82387);

	private float reservedScaleX = 1f;

	private float reservedScaleY = 1f;

	private float reservedWidth = 300f;

	private float reservedHeight = 300f;

	public static string ID = typeof(GUIWindowInGameDebugMenu).Name;

	/// <summary>
	/// Listeners are held in a static list shared by every window; List.Add accepts duplicates, and
	/// Remove drops only the first match.
	/// </summary>
	private static List<IGamePrefsChangedListener> changeListeners = new List<IGamePrefsChangedListener>();

	public GUIWindowInGameDebugMenu(GameManager _gm) : base(ID, new Rect(25f, 120f, 140f, 740f), true)
	{
		this.gameManager = _gm;
	}

	public static void AddChangeListener(IGamePrefsChangedListener _listener)
	{
		GUIWindowInGameDebugMenu.changeListeners.Add(_listener);
	}

	public static void RemoveChangeListener(IGamePrefsChangedListener _listener)
	{
		bool removed = GUIWindowInGameDebugMenu.changeListeners.Remove(_listener);
	}

	public override void OnGUI(bool _inputActive)
	{
		if (GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.NotStarted)
		{
			return;
		}
		base.OnGUI(_inputActive);
		// Only the first chunk cluster is used, and the relight, stability and reload buttons are
		// hidden when it is null.
		ChunkCluster chunkCluster = this.gameManager.World.ChunkClusters[0];
		GUI.color = Color.white;
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(10f);
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		GUILayout.Space(10f);
		if (!GameManager.IsDedicatedServer)
		{
			if (GUILayoutButton(EncodedStrings.Get(275155), new GUILayoutOption[]
			{
				GUILayout.Width(120f)
			}))
			{
				this.windowManager.Close(this);
				// The window closes before the local player is killed with a suicide damage
				// source.
				this.gameManager.World.GetLocalPlayer().Kill(DamageResponse.New(new DamageSource(EnumDamageSourceType.Suicide), true));
			}
			GUILayout.Space(5f);
			if (GUILayoutButton(EncodedStrings.Get(275170), new GUILayoutOption[]
			{
				GUILayout.Width(120f)
			}))
			{
				this.windowManager.Close(this);
				// The player is placed at the typed X and Z with a fixed height of 240, then
				// respawned with the Teleport type.
				this.gameManager.World.GetLocalPlayer().SetPosition(new Vector3(Utils.ParseFloat(this.teleportX), 240f, Utils.ParseFloat(this.teleportZ)));
				this.gameManager.World.GetLocalPlayer().Respawn(RespawnType.Teleport);
			}
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			// Each coordinate field accepts at most five characters.
			this.teleportX = GUILayout.TextField(this.teleportX, 5, new GUILayoutOption[]
			{
				GUILayout.Width(58f)
			});
			this.teleportZ = GUILayout.TextField(this.teleportZ, 5, new GUILayoutOption[]
			{
				GUILayout.Width(58f)
			});
			GUILayout.EndHorizontal();
			GUILayout.Space(5f);
		}
		if (chunkCluster != null && GUILayoutButton(EncodedStrings.Get(275195), new GUILayoutOption[]
		{
			GUILayout.Width(120f)
		}))
		{
			// Other code that locks the same sync root waits until the rebuild finishes.
			lock (chunkCluster.GetSyncRoot())
			{
				LightProcessor lightProcessor = new LightProcessor(this.gameManager.World);
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				// Each pass runs over every chunk before the next starts: reset lights and refresh
				// sunlight, generate sunlight with false, then with true, then light each chunk.
				List<Chunk> chunks = chunkCluster.GetChunkArrayCopySync();
				foreach (Chunk chunk in chunks)
				{
					chunk.ResetLights();
					chunk.RefreshSunlight();
				}
				foreach (Chunk chunk in chunks)
				{
					lightProcessor.GenerateSunlight(chunk, false);
				}
				foreach (Chunk chunk in chunks)
				{
					lightProcessor.GenerateSunlight(chunk, true);
				}
				foreach (Chunk chunk in chunks)
				{
					lightProcessor.LightChunk(chunk);
				}
				// The logged time covers only the lighting passes, not the regeneration flags set
				// below.
				stopwatch.Stop();
				foreach (Chunk chunk in chunks)
				{
					chunk.NeedsRegeneration = true;
				}
				Log.Out(EncodedStrings.Get(181878) + chunks.Count + EncodedStrings.Get(275220) + stopwatch.ElapsedMilliseconds + EncodedStrings.Get(63025));
			}
		}
		GUILayout.Space(5f);
		if (chunkCluster != null && GUILayoutButton(EncodedStrings.Get(275251), new GUILayoutOption[]
		{
			GUILayout.Width(120f)
		}))
		{
			lock (chunkCluster.GetSyncRoot())
			{
				StabilityInitializer stabilityInitializer = new StabilityInitializer(this.gameManager.World);
				MicroStopwatch microStopwatch = new MicroStopwatch();
				foreach (Chunk chunk in chunkCluster.GetChunkArray())
				{
					// Stability is reset on every chunk before any chunk distributes it again.
					chunk.ResetStability();
				}
				foreach (Chunk chunk in chunkCluster.GetChunkArray())
				{
					stabilityInitializer.DistributeStability(chunk);
					chunk.NeedsRegeneration = true;
				}
				Log.Out(EncodedStrings.Get(181878) + chunkCluster.GetChunkArray().Count + EncodedStrings.Get(275220) + microStopwatch.ElapsedMilliseconds + EncodedStrings.Get(63025));
			}
		}
		GUILayout.Space(5f);
		// GUI.enabled greys out the decoration and reload controls unless edit mode is on, and it
		// is set back to true before the light button.
		GUI.enabled = this.gameManager.IsEditMode();
		bool decorationsEnabled = chunkCluster != null && chunkCluster.ChunkProvider.IsDecorationsEnabled();
		// GUILayoutToggle returns the new state, so a difference from the current value means the
		// user clicked it.
		if (decorationsEnabled != GUILayoutToggle(decorationsEnabled, EncodedStrings.Get(275284), new GUILayoutOption[]
		{
			GUILayout.Width(120f)
		}))
		{
			decorationsEnabled = !decorationsEnabled;
			// Changing decorations reloads all chunks in both the chunk manager and the provider,
			// and unloads every entity in the world.
			chunkCluster.ChunkProvider.SetDecorationsEnabled(decorationsEnabled);
			this.gameManager.World.m_ChunkManager.ReloadAllChunks();
			chunkCluster.ChunkProvider.ReloadAllChunks();
			this.gameManager.World.UnloadEntities(this.gameManager.World.Entities.list);
		}
		GUILayout.Space(5f);
		if (chunkCluster != null && GUILayoutButton(EncodedStrings.Get(275309), new GUILayoutOption[]
		{
			GUILayout.Width(120f)
		}))
		{
			this.gameManager.World.m_ChunkManager.ReloadAllChunks();
			chunkCluster.ChunkProvider.ReloadAllChunks();
			this.gameManager.World.UnloadEntities(this.gameManager.World.Entities.list);
			if (DistantTerrain.Instance != null)
			{
				DistantTerrain.Instance.RedrawTerrain();
			}
		}
		GUI.enabled = true;
		GUILayout.Space(5f);
		// The light is placed only if a voxel ray from the local player's view hits within 100
		// units.
		if (GUILayoutButton(EncodedStrings.Get(275336), new GUILayoutOption[]
		{
			GUILayout.Width(120f)
		}) && Voxel.Raycast(this.gameManager.World, this.gameManager.World.GetLocalPlayer().GetLookRay(), 100f, 4095, 0f))
		{
			// A point light with range 15 and intensity 0.8 is created at the hit point.
			GameObject lightObject = new GameObject();
			lightObject.transform.position = Voxel.voxelRayHitInfo.hit.pos;
			Light light = lightObject.AddComponent<Light>();
			lightObject.GetComponent<Light>().type = LightType.Point;
			lightObject.GetComponent<Light>().range = 15f;
			lightObject.GetComponent<Light>().intensity = 0.8f;
		}
		GUILayout.Space(5f);
		if (GUILayoutButton(EncodedStrings.Get(275355), new GUILayoutOption[]
		{
			GUILayout.Width(120f)
		}))
		{
			// Garbage is collected and unused assets are unloaded before the memory dump.
			GC.Collect();
			Resources.UnloadUnusedAssets();
			MemoryTracker.Instance.Dump();
		}
		GUILayout.Space(5f);
		// worldTime counts 24000 per day, and the label shows a 1-based day, e.g. 50000 gives day
		// 3.
		GUILayout.Label(new GUIContent(EncodedStrings.Get(275372) + ((int)this.gameManager.World.worldTime / 24000 + 1).ToString()), new GUILayoutOption[0]);
		int day = 0;
		if (Steam.Network.IsServer)
		{
			// The slider picks a 0-based day from 0 to 10; a change keeps the time within the day,
			// so 50000 moved to day 1 becomes 2000 + 24000 = 26000.
			day = (int)GUILayout.HorizontalSlider((int)(this.gameManager.World.worldTime / 24000uL), 0f, 10f, new GUILayoutOption[]
			{
				GUILayout.Width(120f)
			});
			if (day != (int)(this.gameManager.World.worldTime / 24000uL))
			{
				this.gameManager.World.worldTime = this.gameManager.World.worldTime % 24000uL + (ulong)(day * 24000L);
			}
		}
		GUILayout.Space(5f);
		GUILayout.Label(new GUIContent(EncodedStrings.Get(275383) + GameTimer.Instance.ticks), new GUILayoutOption[0]);
		GUILayout.Label(new GUIContent(EncodedStrings.Get(139001) + this.gameManager.World.worldTime), new GUILayoutOption[0]);
		if (Steam.Network.IsServer)
		{
			// day holds the value from the day slider above, so the new worldTime is the time
			// within the day plus day * 24000.
			float timeOfDay = GUILayout.HorizontalSlider((int)(this.gameManager.World.worldTime % 24000uL), 0f, 24000f, new GUILayoutOption[]
			{
				GUILayout.Width(120f)
			});
			if (timeOfDay != this.gameManager.World.worldTime % 24000uL)
			{
				this.gameManager.World.worldTime = (ulong)(timeOfDay + day * 24000);
				// The sky gets the time of day in hours, e.g. 2000 becomes 2.0, and is told to
				// update the sun and moon at once.
				SkyManager.SetGameTime(this.gameManager.World.worldTime % 24000uL / 1000f);
				SkyManager.bUpdateSunMoonNow = true;
				this.gameManager.World.m_WorldEnvironment.WorldTimeChanged();
			}
		}
		GUILayout.Space(5f);
		if (Steam.Network.IsServer)
		{
			GUILayout.Label(EncodedStrings.Get(275398) + GameStats.GetInt(EnumGameStats.TimeOfDayIncPerSec), new GUILayoutOption[0]);
			// Values from 1 to 500 are truncated to int and stored both in GameStats and as the
			// weather game speed.
			float timeOfDayIncPerSec = GUILayout.HorizontalSlider(GameStats.GetInt(EnumGameStats.TimeOfDayIncPerSec), 1f, 500f, new GUILayoutOption[]
			{
				GUILayout.Width(120f)
			});
			if ((int)timeOfDayIncPerSec != GameStats.GetInt(EnumGameStats.TimeOfDayIncPerSec))
			{
				GameStats.Set(EnumGameStats.TimeOfDayIncPerSec, (int)timeOfDayIncPerSec);
				WeatherManager.GameSpeed = (int)timeOfDayIncPerSec;
			}
			GUILayout.Space(5f);
			// These toggles write global flags on GameManager directly on every draw.
			GameManager.bSavingActive = GUILayoutToggle(GameManager.bSavingActive, EncodedStrings.Get(275413), new GUILayoutOption[]
			{
				GUILayout.Width(120f)
			});
			GUILayout.Space(5f);
			GameManager.bPhysicsActive = GUILayoutToggle(GameManager.bPhysicsActive, EncodedStrings.Get(275442), new GUILayoutOption[]
			{
				GUILayout.Width(120f)
			});
			GUILayout.Space(5f);
			GameManager.bTickingActive = GUILayoutToggle(GameManager.bTickingActive, EncodedStrings.Get(275473), new GUILayoutOption[]
			{
				GUILayout.Width(120f)
			});
			GUILayout.Space(5f);
			GameManager.bShowDirectorNodes = GUILayoutToggle(GameManager.bShowDirectorNodes, EncodedStrings.Get(275504), new GUILayoutOption[]
			{
				GUILayout.Width(120f)
			});
			GUILayout.Space(5f);
			bool debugStability = GUILayoutToggle(MeshDescription.bDebugStability, EncodedStrings.Get(275535), new GUILayoutOption[]
			{
				GUILayout.Width(120f)
			});
			// The shader is switched only when the toggle changed, to the opposite of the current
			// debug state.
			if (debugStability != MeshDescription.bDebugStability)
			{
				MeshDescription.SetDebugStabilityShader(!MeshDescription.bDebugStability);
			}
			GUILayout.Space(5f);
		}
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}

	public override void OnOpen()
	{
	}

	public override void OnClose()
	{
	}
}
