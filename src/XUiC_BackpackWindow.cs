/*
 * Backpack window that wires its sort button to the inventory's stack sort and supplies the
 * currency amount and currency item name to bindings. It refreshes those bindings whenever the
 * inventory reports a currency change while the window is open.
 */
using UnityEngine;

public class XUiC_BackpackWindow : XUiController
{
	private EntityPlayer player;
	private XUiController sortButton;
	private bool isSorting;
	
	public override void Init()
	{
		base.Init();
		sortButton = GetChildById("btnBackpackSort");
		sortButton.OnPress += new XUiEvent_OnPressEventHandler(onSortPressed);
	}
	
	private void onSortPressed(XUiController _sender, OnPressEventArgs _e)
	{
		XUi.Instance.PlayerInventory.SortStacks();
	}
	
	/// <summary>
	/// "currency" falls back to "0" when the game or inventory is not available, "currencystring"
	/// gives the trader currency item, and other fields return false.
	/// </summary>
	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		string fieldName = binding.FieldName;
		if (fieldName != null)
		{
			if (!(fieldName == "currency"))
			{
				if (fieldName == "currencystring")
				{
					value = TraderInfo.CurrencyItem;
					return true;
				}
			}
			else
			{
				value = "0";
				if (XUi.IsGameRunning() && XUi.Instance != null && XUi.Instance.PlayerInventory != null)
				{
					value = XUi.Instance.PlayerInventory.CurrencyAmount.ToString();
				}
				return true;
			}
		}
		return false;
	}
	
	public override void OnOpen()
	{
		base.OnOpen();
		// The player lookup and the first currency refresh happen only on the first open; later
		// opens rely on the change event.
		if (player == null)
		{
			player = XUiM_Player.GetPlayer();
			XUi.Instance.PlayerInventory.RefreshCurrency();
			RefreshBindings(false);
		}
		XUi.Instance.PlayerInventory.OnCurrencyChanged += new XUiEvent_CurrencyChanged(onCurrencyChanged);
	}
	
	public override void OnClose()
	{
		base.OnClose();
		if (XUi.Instance != null && XUi.Instance.PlayerInventory != null)
		{
			// A new delegate instance still removes the handler, because delegate removal matches
			// on target and method.
			XUi.Instance.PlayerInventory.OnCurrencyChanged -= new XUiEvent_CurrencyChanged(onCurrencyChanged);
		}
	}
	private void onCurrencyChanged()
	{
		RefreshBindings(false);
	}
}
