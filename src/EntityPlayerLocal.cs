using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player this game instance is played by: its controls and user, its respawn after death,
/// first or third person view, the friends it tracks on the map, how hidden it is from enemies,
/// where its shots start, and the spawn-in screen effect and death screen settings.
/// </summary>
public class EntityPlayerLocal : EntityPlayer
{
	public static bool deathScreenLocked;

	public static bool bPlayingSpawnIn;

	public static float spawnInTime;

	public static float spawnInEffectDuration = 3f;

	public static float spawnInEffectSpeed = 1f;

	public PlayerActionsLocal playerInput;

	public UserProfile user;

	public List<int> trackedFriendEntityIds = new List<int>();

	public bool bFirstPersonView = true;

	public AIDirector.StealthState StealthState = AIDirector.StealthState.Hidden;

	public AIDirector.StealthReason StealthReason;

	private bool bRespawnWindowOpened;

	protected override void Awake()
	{
		base.Awake();
		if (PlayerInputManager.Instance != null)
		{
			playerInput = PlayerInputManager.Instance.PlayerList[0];
		}
	}

	protected override void Update()
	{
		base.Update();
		if (playerInput.Activate.WasPressed)
		{
			activate();
		}
		if (playerInput.Primary.WasPressed || playerInput.Primary.WasReleased)
		{
			Attack(playerInput.Primary.WasReleased);
		}
		if (playerInput.Secondary.WasPressed || playerInput.Secondary.WasReleased)
		{
			Use(playerInput.Secondary.WasReleased);
		}
	}

	public override void OnUpdateLive()
	{
		base.OnUpdateLive();
		if (AttachedToEntity != null)
		{
			MovementInput input = new MovementInput();
			input.moveForward = playerInput.Forward.Value - playerInput.Back.Value;
			input.moveStrafe = playerInput.Right.Value - playerInput.Left.Value;
			AttachedToEntity.MoveByAttachedEntity(input);
		}
	}

	/// <summary>
	/// Opens the radial menu with the commands of the block or entity looked at within reach, or of
	/// what the player rides (its look ray starts inside that, and rays pass through what they start
	/// in). An entity holds no tile entity of its own: the menu is given one at its block.
	/// </summary>
	private void activate()
	{
		Entity entity = AttachedToEntity;
		WorldRayHitInfo hitInfo = Voxel.voxelRayHitInfo;
		if (entity == null)
		{
			if (!Voxel.Raycast(world, GetLookRay(), Constants.cDigAndBuildDistance, false, false))
			{
				return;
			}
			entity = hitInfo.tag.StartsWith("E_") ? GameUtils.GetHitRootTransform(hitInfo.tag, hitInfo.transform).GetComponent<Entity>() : null;
		}
		world.GetGameManager().GetWindowManager().Open(GUIWindowRadialMenu.ID, true);
		if (entity == null)
		{
			NGuiRadialContextMenu.Instance.SetCurrentBlockData(world, hitInfo.hit.blockPos, hitInfo.hit.clrIdx, hitInfo.hit.blockValue, this);
			return;
		}
		Vector3i pos = World.worldToBlockPos(entity.position);
		TileEntity te = new TileEntityLootContainer((Chunk)world.GetChunkFromWorldPos(pos));
		te.localChunkPos = World.toBlock(pos);
		NGuiRadialContextMenu.Instance.SetCurrentEntityData(world, entity, te, this);
	}

	// The dead player stays in the world with the Respawn window open; when the window closes it
	// lives again, at its bedroll if it chose that and has one, else where a new player spawns.
	public override void OnDeathUpdate()
	{
		base.OnDeathUpdate();
		GUIWindowManager windows = GameManager.Instance.windowManager;
		GUIWindowSelectSpawnData respawn = windows.GetWindow<GUIWindowSelectSpawnData>(EnumNGUIWindow.Respawn.ToString());
		if (!bRespawnWindowOpened)
		{
			bRespawnWindowOpened = true;
			respawn.SetChooseSpawnPositionActive(true);
			windows.Open(respawn, true, false, true);
		}
		else if (!windows.IsWindowOpen(respawn.id))
		{
			bRespawnWindowOpened = false;
			SetPosition(respawn.IsSpawnOnBedroll && SpawnPoints.Count > 0 ? SpawnPoints[0].ToVector3() + Vector3.up : GameManager.Instance.GetNewPlayerPosition());
			Respawn(RespawnType.Teleport);
			SetAlive();
		}
	}

	// Dead or alive, the world keeps it.
	public override bool IsMarkedForUnload()
	{
		return false;
	}

	public void SwitchFirstPersonView(bool _bFirstPerson)
	{
		bFirstPersonView = _bFirstPerson;
		SwitchModelView(_bFirstPerson ? EnumEntityModelView.FirstPerson : EnumEntityModelView.ThirdPerson);
	}

	public void TurnOffLightFlares()
	{
		inventory.TurnOffLightFlares();
	}

	/// <summary>
	/// The point at the crosshair where shots start: the eyes, spread by _spread.
	/// </summary>
	public Vector3 GetCrosshairPosition3D(float _spread, float _offset, Vector3 _muzzlePos)
	{
		return getHeadPosition() + Random.insideUnitSphere * _spread;
	}

	/// <summary>
	/// A shot's start near the eyes, scattered by _spread plus the weapon's _offset.
	/// </summary>
	public Vector3 GetShotStartPositionRandom(float _spread, float _offset, Vector3 _muzzlePos)
	{
		return getHeadPosition() + Random.insideUnitSphere * (_spread + _offset);
	}

	public void NotifySneakDamage()
	{
		GameManager.Instance.ShowTooltip(Localization.Get("ttSneakDamage", string.Empty));
	}

	public void NotifyDamageMultiplier(int _multiplier)
	{
		GameManager.Instance.ShowTooltip("ttDamageMultiplier", _multiplier.ToString());
	}
}
