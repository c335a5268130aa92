/*
 * Manages the in-game friends window, which has three lists: pending invites, current friends and
 * other players. Each list's selection callback stores the selected row's PersistentPlayerData.
 * Each button uses the matching selection, calls the game manager, shows a tooltip and clears the
 * selection, and every click then refreshes all three lists. Awake subscribes to events from the
 * local player's data and from the persistent player list. Those handlers update pendingInvites,
 * show tooltips and refresh the lists. Update also refreshes the player list whenever the world's
 * player update counter differs from the stored one.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiWdwFriends : MonoBehaviour, INGuiButtonOnClick
{
	/// <summary>
	/// A list row that, once its GameObject exists, turns on an "Online" child if the row prefab
	/// has one.
	/// </summary>
	private class NGuiListItemPlayer : NGuiListItem
	{
		public NGuiListItemPlayer(string _sText, Color _tint) : base(_sText, _tint)
		{
		}

		public override void OnGameObjectCreated(GameObject _listItemGO)
		{
			Transform onlineIndicator = _listItemGO.transform.FindChild("Online");
			if (onlineIndicator != null)
			{
				onlineIndicator.gameObject.SetActive(true);
			}
		}
	}

	private static Color white = Color.white;

	private static Color disabledColor = new Color(0.2f, 0.2f, 0.2f);

	private GameManager gameManager;
	private GUIWindowManager windowManager;

	public Transform btnAccept;

	public Transform btnInvite;

	public Transform btnRemove;

	public Transform btnDecline;

	public Transform btnTrack;

	public NGuiList listInvites;

	public NGuiList listFriends;

	public NGuiList listPlayers;

	public int inviteCount;

	public int friendCount;

	/// <summary>
	/// Update compares this with the world's playerEntityUpdateCount, and any difference triggers a
	/// player-list refresh.
	/// </summary>
	public int playerUpdateCount;

	private PersistentPlayerData selectedInvite;

	private PersistentPlayerData selectedFriend;

	private PersistentPlayerData selectedPlayer;

	/// <summary>
	/// Player ids with outstanding invites. AddInvite adds them without duplicates; an id is
	/// removed on accept, decline, disconnect, or when that player becomes a friend.
	/// </summary>
	private List<string> pendingInvites = new List<string>();

	public NGuiWdwFriends()
	{
	}

	/// <summary>
	/// The button fields are public and may be null; null ones are skipped. Local-player events go
	/// to OnPlayerEventHandler and player-list events go to OnListEventHandler.
	/// </summary>
	public void Awake()
	{
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		if (this.btnAccept != null)
		{
			this.btnAccept.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (this.btnInvite != null)
		{
			this.btnInvite.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (this.btnRemove != null)
		{
			this.btnRemove.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (this.btnDecline != null)
		{
			this.btnDecline.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (this.btnTrack != null)
		{
			this.btnTrack.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.gameManager.persistentLocalPlayer.AddPlayerEventHandler(new PersistentPlayerData.PlayerEventHandler(this.OnPlayerEventHandler));
		this.gameManager.GetPersistentPlayerList().AddPlayerEventHandler(new PersistentPlayerData.PlayerEventHandler(this.OnListEventHandler));
	}

	public void Update()
	{
		// The null checks keep Update from failing while no world or player list exists.
		if (this.gameManager != null && this.gameManager.World != null && this.gameManager.World.GetPlayers() != null && this.playerUpdateCount != this.gameManager.World.playerEntityUpdateCount)
		{
			this.updatePlayerList();
		}
	}

	public void OnOpen()
	{
		this.updateFriendsList();
		this.updatePlayerList();
		this.updateInviteList();
	}

	/// <summary>
	/// Each branch needs both the matching button and a selection. A click with no selection falls
	/// through, but the lists are still refreshed.
	/// </summary>
	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == this.btnAccept && this.selectedInvite != null)
		{
			// Accept replies true and decline replies false; both drop the id from pendingInvites.
			this.gameManager.ReplyToPlayerACLInvite(this.selectedInvite.PlayerId, true);
			this.pendingInvites.Remove(this.selectedInvite.PlayerId);
			// The name is looked up before the selection is cleared on the next line.
			this.gameManager.ShowTooltip("xuiPLAccepted", this.getPlayerName(this.selectedInvite));
			this.selectedInvite = null;
		}
		else if (_t == this.btnDecline && this.selectedInvite != null)
		{
			this.gameManager.ReplyToPlayerACLInvite(this.selectedInvite.PlayerId, false);
			this.pendingInvites.Remove(this.selectedInvite.PlayerId);
			this.gameManager.ShowTooltip("xuiPLDeclined", this.getPlayerName(this.selectedInvite));
			this.selectedInvite = null;
		}
		else if (_t == this.btnInvite && this.selectedPlayer != null)
		{
			this.gameManager.SendPlayerACLInvite(this.selectedPlayer);
			this.gameManager.ShowTooltip("xuiPLInvited", this.getPlayerName(this.selectedPlayer));
			this.selectedPlayer = null;
		}
		else if (_t == this.btnRemove && this.selectedFriend != null)
		{
			this.gameManager.RemovePlayerFromACL(this.selectedFriend);
			this.gameManager.ShowTooltip("xuiPLRemoved", this.getPlayerName(this.selectedFriend));
			this.selectedFriend = null;
		}
		else if (_t == this.btnTrack && this.selectedFriend != null)
		{
			// Track toggles: an untracked friend's EntityId is added, and an already tracked one
			// is removed. With no local player, nothing changes.
			EntityPlayerLocal localPlayer = this.gameManager.World.GetLocalPlayer();
			if (localPlayer != null && !localPlayer.trackedFriendEntityIds.Contains(this.selectedFriend.EntityId))
			{
				localPlayer.trackedFriendEntityIds.Add(this.selectedFriend.EntityId);
				this.gameManager.ShowTooltip("xuiPLTracked", this.getPlayerName(this.selectedFriend));
			}
			else if (localPlayer != null)
			{
				localPlayer.trackedFriendEntityIds.Remove(this.selectedFriend.EntityId);
				this.gameManager.ShowTooltip("xuiPLUntracked", this.getPlayerName(this.selectedFriend));
			}
		}
		this.updateFriendsList();
		this.updatePlayerList();
		this.updateInviteList();
	}

	/// <summary>
	/// Returns true only when the id is newly added; adding the same id twice gives true, then
	/// false.
	/// </summary>
	public bool AddInvite(string _playerId)
	{
		if (!this.pendingInvites.Contains(_playerId))
		{
			this.pendingInvites.Add(_playerId);
			return true;
		}
		return false;
	}

	private string getPlayerName(PersistentPlayerData _ppData)
	{
		// The name comes from the live world entity for EntityId. If that entity is missing or
		// isn't an EntityPlayer, a fallback string with the id appended is returned.
		EntityPlayer entityPlayer = this.gameManager.World.GetEntity(_ppData.EntityId) as EntityPlayer;
		if (entityPlayer == null)
		{
			return "pltrackerErrorName(" + _ppData.EntityId;
		}
		return entityPlayer.EntityName;
	}

	/// <summary>
	/// A disconnect clears that player's pending invite; every list event refreshes all three
	/// lists.
	/// </summary>
	protected void OnListEventHandler(PersistentPlayerData ppData, PersistentPlayerData otherPlayer, EnumPersistentPlayerDataReason reason)
	{
		if (reason == EnumPersistentPlayerDataReason.Disconnected)
		{
			this.pendingInvites.Remove(ppData.PlayerId);
		}
		this.updateFriendsList();
		this.updatePlayerList();
		this.updateInviteList();
	}

	protected void OnPlayerEventHandler(PersistentPlayerData ppData, PersistentPlayerData otherPlayer, EnumPersistentPlayerDataReason reason)
	{
		// On acceptance the new friend is appended to the current friend items instead of
		// rebuilding the list. Its userData carries the player data so OnFriendSelected can
		// recover it.
		if (reason == EnumPersistentPlayerDataReason.ACL_AcceptedInvite)
		{
			List<NGuiListItem> friendItems = new List<NGuiListItem>();
			if (this.listFriends.GetContent() != null && this.listFriends.GetContent().Length > 0)
			{
				friendItems.AddRange(this.listFriends.GetContent());
			}
			NGuiListItem nGuiListItem = new NGuiListItem(this.getPlayerName(otherPlayer), NGuiWdwFriends.white);
			nGuiListItem.userData = otherPlayer;
			friendItems.Add(nGuiListItem);
			this.listFriends.SetContent(friendItems.ToArray());
			this.gameManager.ShowTooltip("xuiPLNowFriend", this.getPlayerName(otherPlayer));
			bool wasPending = this.pendingInvites.Remove(otherPlayer.PlayerId);
			this.updateInviteList();
			return;
		}
		if (reason == EnumPersistentPlayerDataReason.ACL_DeclinedInvite)
		{
			this.gameManager.ShowTooltip("xuiPLDeclinedInvite", this.getPlayerName(otherPlayer));
			return;
		}
		// Only ACL_Removed goes on; any other reason ends here.
		if (reason != EnumPersistentPlayerDataReason.ACL_Removed)
		{
			return;
		}
		this.gameManager.ShowTooltip("xuiPLNoFriend", this.getPlayerName(otherPlayer));
		this.updateFriendsList();
		this.updatePlayerList();
	}

	protected void updateInviteList()
	{
	}

	protected void updateFriendsList()
	{
	}

	protected void updatePlayerList()
	{
	}

	protected void OnInviteSelected()
	{
		// SelectedListIndex must be inside the content array. If userData isn't
		// PersistentPlayerData, the cast yields null and the related buttons do nothing.
		this.selectedInvite = (this.listInvites.GetContent()[this.listInvites.SelectedListIndex].userData as PersistentPlayerData);
	}

	protected void OnFriendSelected()
	{
		this.selectedFriend = (this.listFriends.GetContent()[this.listFriends.SelectedListIndex].userData as PersistentPlayerData);
	}

	protected void OnPlayerSelected()
	{
		this.selectedPlayer = (this.listPlayers.GetContent()[this.listPlayers.SelectedListIndex].userData as PersistentPlayerData);
	}
}
