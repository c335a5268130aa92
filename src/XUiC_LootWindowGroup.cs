/*
 * Delays showing a loot container's contents behind a countdown timer. OnOpen hides the loot
 * window, works out the wait from the container's open time, the crouch multiplier and the
 * LootTime skill, then opens the "timer" window. Update counts down each frame and moves the timer
 * bar. When the wait ends, or the container was touched before, it calls OpenContainer to show the
 * contents. Being attacked during the countdown closes both windows, and OnClose undoes the
 * touched mark when the countdown did not finish.
 */
using UnityEngine;

public class XUiC_LootWindowGroup : XUiController
{
	public static string ID = "lootWindow";

	private XUiC_LootWindow lootWindow;

	private XUiV_Label labelTimer;

	private XUiC_WindowNonPagingHeader header;

	private TileEntityLootContainer te;

	private string lootName;

	private bool bLootStart;

	private float delayTime;

	private XUiC_Timer lootTimer;

	private UISprite sprite;

	private UILabel lblProgress;

	private UILabel lblRightProgress;

	private bool bLooted;

	private string strOpening;

	private float openTime;

	public override void Init()
	{
		base.Init();
		this.delayTime = 0f;
		this.lootWindow = this.GetChildByType<XUiC_LootWindow>();
		this.lootTimer = XUi.Instance.GetChildByType<XUiC_Timer>();
		this.header = this.GetChildByType<XUiC_WindowNonPagingHeader>();
	}

	/// <summary>
	/// Must be called before the group opens, because OnOpen and OnClose read te without a null
	/// check.
	/// </summary>
	public void SetTileEntityChest(string _lootContainerName, TileEntityLootContainer _te)
	{
		this.lootName = _lootContainerName;
		this.te = _te;
		this.lootWindow.SetTileEntityChest(_lootContainerName, _te);
		this.strOpening = Localization.Get("lootOpening", string.Empty);
	}

	public override bool OpenBackpackOnOpen()
	{
		return true;
	}

	protected void OpenContainer()
	{
		// The base open logic runs here, once the wait is over, because the OnOpen override does
		// not call it.
		base.OnOpen();
		this.lootWindow.ViewComponent.UiTransform.gameObject.SetActive(true);
		this.lootWindow.OpenContainer();
		if (this.header != null)
		{
			this.header.SetHeader(this.lootName);
		}
		this.lootWindow.ViewComponent.IsVisible = true;
		GameManager.Instance.windowManager.Close("timer");
		if (this.windowGroup.UseStackPanelAlignment)
		{
			XUi.Instance.RecenterWindowGroup(this.windowGroup);
		}
		// Clearing this stops the countdown branch in Update and keeps OnClose from closing the
		// timer again.
		this.bLootStart = false;
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		// Setting bLooted before closing stops OnClose from clearing the container's touched flag.
		if (GameManager.Instance.World != null && GameManager.Instance.World.GetLocalPlayer() != null && GameManager.Instance.World.GetLocalPlayer().hasBeenAttackedTime > 0 && this.bLootStart)
		{
			GameManager.Instance.windowManager.Close("timer");
			this.bLootStart = false;
			this.bLooted = true;
			GameManager.Instance.windowManager.Close("lootWindow");
			return;
		}
		if (this.bLootStart)
		{
			// A container that was touched before opens at once with no wait.
			if (this.te.bWasTouched || this.delayTime <= 0f)
			{
				// Cleanup experience is granted only on the first opening of containers that are
				// neither player storage nor a backpack.
				if (!this.te.bWasTouched && !this.te.bPlayerStorage && !this.te.bPlayerBackpack)
				{
					EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
					Skill skillByName = localPlayer.Skills.GetSkillByName("Cleanup");
					if (skillByName != null)
					{
						skillByName.AddExperience(10, true, -1, true);
					}
				}
				this.delayTime = 0f;
				this.OpenContainer();
				return;
			}
			if (this.lootTimer != null)
			{
				// The bar shows the fraction of time left: with 3 of 4 seconds left it reads 0.75.
				float barValue = this.delayTime / this.openTime;
				this.lootTimer.UpdateTimer(this.delayTime, barValue);
			}
			this.delayTime -= Time.deltaTime;
		}
	}

	public override void OnOpen()
	{
		this.bLooted = false;
		if (GameManager.Instance.windowManager.IsWindowOpen("keystoneToReinforce"))
		{
			GameManager.Instance.windowManager.Close("keystoneToReinforce");
		}
		this.lootWindow.ViewComponent.UiTransform.gameObject.SetActive(false);
		EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
		// Crouching makes opening slower. An open time of 2 becomes 3 before the skill modifier is
		// applied.
		this.delayTime = (!localPlayer.IsCrouching) ? this.te.GetOpenTime() : (this.te.GetOpenTime() * 1.5f);
		localPlayer.Skills.ModifyValue(Skill.Effects.LootTime, ref this.delayTime, null);
		// The total wait is kept as the denominator for the timer bar.
		this.openTime = this.delayTime;
		if (this.header != null)
		{
			this.header.SetHeader("lootLooting");
		}
		GameManager.Instance.windowManager.Open("timer", false, false, true);
		this.lootTimer = XUi.Instance.GetChildByType<XUiC_Timer>();
		this.bLootStart = true;
		if (LootContainer.lootList[this.te.lootListIndex] != null && LootContainer.lootList[this.te.lootListIndex].soundOpen != null)
		{
			Audio.Manager.BroadcastPlay(LootContainer.lootList[this.te.lootListIndex].soundOpen);
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		if (this.bLootStart)
		{
			GameManager.Instance.windowManager.Close("timer");
		}
		// This applies only when the window closes before the wait ends on a container that was
		// never touched before.
		if (this.delayTime > 0f && !this.bLooted && !this.te.bWasTouched)
		{
			this.te.bTouched = false;
		}
		this.te.SetModified();
		this.lootWindow.CloseContainer();
		this.lootWindow.ViewComponent.IsVisible = false;
		this.bLootStart = false;
	}
}
