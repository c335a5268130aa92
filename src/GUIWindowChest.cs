/*
 * Runs a loot container window in two phases. Opening starts a countdown shown in a timer panel.
 * Update then opens the container grid and the bag once the countdown ends or the container is
 * already touched. If the local player is attacked during the countdown, the countdown is
 * cancelled, the window closes and bClosedByAttack is set. Closing unbinds the grid, closes the
 * bag, clears the container's touched flag if the player left early, marks the entity modified and
 * releases the server lock. SetTileEntityChest must be called before opening.
 */
using System;
using UnityEngine;

	public class GUIWindowChest : GUIWindow
	{
		public static string ID = typeof(GUIWindowChest).Name;
		private TileEntityLootContainer tileEntity;
		private string lootContainerName;
		private bool bTimerRunning;
		private float timeLeft;
		private Transform timerWindow;
		private UISprite timerProgress;
		private UILabel timerNameLabel;
		private UILabel timerNumberLabel;
		private bool bClosedByAttack;
		private GameManager gameManager;

		public GUIWindowChest(GameManager _gm) : base(GUIWindowChest.ID, 0, 0, false)
		{
			this.timeLeft = 0f;
			this.gameManager = _gm;
		}

		public override void OnGUI(bool _inputActive)
		{
		}

		public override void Update()
		{
			if (this.tileEntity == null)
			{
				return;
			}
			// An attack is checked before progress. Once the container is open, bTimerRunning is
			// false, so attacks no longer close it.
			if (this.gameManager.World != null && this.gameManager.World.GetLocalPlayer() != null && this.gameManager.World.GetLocalPlayer().hasBeenAttackedTime > 0 && this.bTimerRunning)
			{
				NGUIWindowManager.Instance.Close(EnumNGUIWindow.Timer);
				this.bTimerRunning = false;
				this.bClosedByAttack = true;
				this.gameManager.windowManager.Close(GUIWindowChest.ID);
				return;
			}
			if (this.bTimerRunning)
			{
				// A container with bWasTouched set opens at once and skips the remaining wait.
				if (this.tileEntity.bWasTouched || this.timeLeft <= 0f)
				{
					this.timeLeft = 0f;
					this.OpenContainer();
				}
				else
				{
					if (this.timerWindow)
					{
						// Each timer panel widget is looked up the first frame it is needed and
						// reused after that.
						if (!this.timerProgress)
						{
							this.timerProgress = this.timerWindow.FindChild("LootTimerProgress").GetComponent<UISprite>();
						}
						if (!this.timerNameLabel)
						{
							this.timerNameLabel = this.timerWindow.FindChild("Name").GetComponent<UILabel>();
						}
						if (!this.timerNumberLabel)
						{
							this.timerNumberLabel = this.timerWindow.FindChild("Number").GetComponent<UILabel>();
						}
						// Fill is time left divided by the open time, times 1.5 while crouching.
						// With an open time of 4 and the player standing, 2 seconds left gives a
						// fill of 0.5.
						this.timerProgress.fillAmount = this.timeLeft / ((!this.gameManager.World.GetLocalPlayer().IsCrouching) ? this.tileEntity.GetOpenTime() : (this.tileEntity.GetOpenTime() * 1.5f));
						this.timerNameLabel.text = this.lootContainerName;
						// Time left is shown rounded to two decimals, so 3.14159 reads 3.14.
						this.timerNumberLabel.text = Math.Round((decimal)this.timeLeft, 2).ToString();
					}
					// Time left can drop below zero for one frame; the next Update then opens the
					// container and resets it to zero.
					this.timeLeft -= Time.deltaTime;
				}
			}
		}

		public TileEntityLootContainer GetTileEntityChest()
		{
			return this.tileEntity;
		}

		public void SetTileEntityChest(string _lootContainerName, TileEntityLootContainer _te)
		{
			this.tileEntity = _te;
			this.lootContainerName = _lootContainerName;
		}

		protected void OpenContainer()
		{
			// Binds the loot grid to this entity and shows the bag, then closes the timer panel
			// and stops the countdown so Update stops handling it.
			Transform lootWindow = NGUIWindowManager.Instance.Open(EnumNGUIWindow.LootContainer);
			if (NGUIWindowManager.Instance.NGuiInvGridLootContainer != null && NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>() != null)
			{
				NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>().SetTileEntityLootContainer(this.lootContainerName, this.tileEntity);
			}
			base.windowManager.OpenBag(false);
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Timer);
			this.bTimerRunning = false;
		}

		public override void OnOpen()
		{
			this.bClosedByAttack = false;
			if (LootContainer.lootList[this.tileEntity.lootListIndex].soundOpen != null)
			{
				Audio.Manager.BroadcastPlay(LootContainer.lootList[this.tileEntity.lootListIndex].soundOpen);
			}
			// The countdown starts at the entity's open time, or 1.5 times that while crouching. A
			// LootTimer stat of 0 removes the wait and 2 halves it; for example, an open time of 4
			// while crouching with a stat of 2 gives 3 seconds.
			this.timeLeft = ((!this.gameManager.World.GetLocalPlayer().IsCrouching) ? this.tileEntity.GetOpenTime() : (this.tileEntity.GetOpenTime() * 1.5f));
			if (GameStats.GetInt(EnumGameStats.LootTimer) == 0)
			{
				this.timeLeft = 0f;
			}
			else if (GameStats.GetInt(EnumGameStats.LootTimer) == 2)
			{
				this.timeLeft /= 2f;
			}
			// The timer panel opens even with zero time; the next Update sees zero and opens the
			// container.
			this.timerWindow = NGUIWindowManager.Instance.Open(EnumNGUIWindow.Timer);
			this.bTimerRunning = true;
		}

		public override void OnClose()
		{
			if (LootContainer.lootList[this.tileEntity.lootListIndex].soundClose != null)
			{
				Audio.Manager.BroadcastPlay(LootContainer.lootList[this.tileEntity.lootListIndex].soundClose);
			}
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.LootContainer);
			if (NGUIWindowManager.Instance.NGuiInvGridLootContainer != null && NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>() != null)
			{
				NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>().SetTileEntityLootContainer(null, null);
			}
			Vector3i blockPos = this.tileEntity.ToWorldPos();
			base.windowManager.Close(EnumNGUIWindow.Bag.ToString());
			// The timer panel is closed here only if the countdown is still running, since
			// OpenContainer and the attack path already close it.
			if (this.bTimerRunning)
			{
				NGUIWindowManager.Instance.Close(EnumNGUIWindow.Timer);
			}
			// Leaving while time remains clears bTouched, unless the window was closed by an
			// attack or the container was already touched. After a full countdown timeLeft is
			// zero, so the flag is kept.
			if (this.timeLeft > 0f && !this.bClosedByAttack && !this.tileEntity.bWasTouched)
			{
				this.tileEntity.bTouched = false;
			}
			this.tileEntity.SetModified();
			this.gameManager.TEUnlockServer(this.tileEntity.GetClrIdx(), blockPos, this.tileEntity.entityId);
			this.bTimerRunning = false;
		}

		/// <summary>
		/// Walks the pocket slots under TopLeft/BGLeft/Pockets in the loot panel and has each
		/// draggable item refresh its stack. It does nothing if the panel is not loaded.
		/// </summary>
		public void UpdateItemContainers()
		{
			Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.LootContainer);
			if (window != null)
			{
				Transform pockets = window.Find("TopLeft").Find("BGLeft").Find("Pockets");
				for (int i = 0; i < pockets.childCount; i++)
				{
					Transform draggable = pockets.GetChild(i).Find("Draggable");
					if (draggable != null)
					{
						draggable.GetComponent<NGuiDragAndDropItem>().updateItemStack();
					}
				}
			}
		}
	}
