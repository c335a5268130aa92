/*
 * Filters the creative-mode item list by the text typed into a search field. On each change it
 * rebuilds the pool of all blocks and items from the creative grid, honouring the ShowAll
 * checkbox. It keeps the entries whose raw or localised name contains the lowercased query. It
 * then pushes the matches back to the grid and clears the group list's selection. The pool is
 * dropped when the world becomes null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiEdtItemFulltextSearch : MonoBehaviour
{
	public Transform invGridCreativeMenu;

	public Transform lstGroups;

	private NGuiInvGridCreativeMenu igrInvGridCreativeMenu;

	private NGuiList nuiLstGroups;

	private UIInput input;

	private List<ItemStack> searchPool;

	private UICheckbox checkbox;

	protected void Awake()
	{
		if (this.invGridCreativeMenu)
		{
			this.igrInvGridCreativeMenu = this.invGridCreativeMenu.GetComponent<NGuiInvGridCreativeMenu>();
		}
		if (this.lstGroups)
		{
			this.nuiLstGroups = this.lstGroups.GetComponent<NGuiList>();
		}
		this.input = base.transform.GetComponent<UIInput>();
		// Expects a sibling named ShowAll that carries a UICheckbox.
		this.checkbox = base.transform.parent.Find("ShowAll").GetComponent<UICheckbox>();
		EventDelegate.Add(this.input.onChange, new EventDelegate.Callback(this.OnInput));
		GameManager.Instance.OnWorldChanged += new GameManager.OnWorldChangedEvent(this.onWorldChanged);
	}

	public void OnInput()
	{
		if (this.igrInvGridCreativeMenu)
		{
			// The pool is rebuilt on every keystroke, so toggling ShowAll takes effect at the next
			// change.
			ItemStack[] allBlocks = this.igrInvGridCreativeMenu.GetAllBlocks(this.checkbox.isChecked);
			ItemStack[] allItems = this.igrInvGridCreativeMenu.GetAllItems(this.checkbox.isChecked);
			this.searchPool = new List<ItemStack>();
			this.searchPool.AddRange(allBlocks);
			this.searchPool.AddRange(allItems);
		}
		string search = this.input.value.ToLower();
		List<ItemStack> matches = new List<ItemStack>();
		using (List<ItemStack>.Enumerator enumerator = this.searchPool.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ItemStack stack = enumerator.Current;
				string itemName = ItemClass.GetForId(stack.itemValue.type).GetItemName();
				// Both names are compared in lower case: the localised text here, and the raw name
				// in the test below. So the query "wood" matches a raw name such as "woodBlock".
				string localizedName = Localization.Exists(itemName) ? Localization.Get(itemName, string.Empty).ToLower() : itemName;
				if (itemName.ToLower().Contains(search) || localizedName.Contains(search))
				{
					matches.Add(stack);
				}
			}
		}
		if (this.igrInvGridCreativeMenu)
		{
			this.igrInvGridCreativeMenu.SetContent(matches.ToArray(), true);
		}
		if (this.nuiLstGroups)
		{
			this.nuiLstGroups.UnSelectAll();
		}
	}

	private void onWorldChanged(World world)
	{
		if (world == null)
		{
			this.searchPool = null;
		}
	}

	protected void OnDestroy()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.OnWorldChanged -= new GameManager.OnWorldChangedEvent(this.onWorldChanged);
		}
	}
}
