/*
 * Collects its child entries at Init. After SetItems marks the list dirty, the next Update fills
 * the slots in order: cures first, then causes, then empty stacks. Items beyond the number of
 * slots are not shown.
 */
using System.Collections.Generic;

public class XUiC_BuffItemList : XUiController
{
	public override void Init()
	{
		base.Init();
		XUiController[] childrenByType = this.GetChildrenByType<XUiC_BuffItemEntry>();
		for (int i = 0; i < childrenByType.Length; i++)
		{
			this.itemIconEntries.Add((XUiC_BuffItemEntry)childrenByType[i]);
		}
	}

	public void SetItems( List<ItemStack> curesList, List<ItemStack> causesList )
	{
		// The lists are stored by reference, so later changes the caller makes to them appear at
		// the next refresh.
		this.cures = curesList;
		this.causes = causesList;
		this.IsDirty = true;
	}

	public override void Update(float _dt)
	{
		if (this.IsDirty)
		{
			for ( int i = 0; i < this.itemIconEntries.Count; i++ )
			{
				if ( i < this.cures.Count )
				{
					this.itemIconEntries[ i ].ItemStack = this.cures[ i ];
					this.itemIconEntries[ i ].IsCure = true;
				} else if (i - this.cures.Count < this.causes.Count)
				{
					this.itemIconEntries[i].ItemStack = this.causes[i - this.cures.Count];
					this.itemIconEntries[i].IsCure = false;
				} else
				{
					// Each leftover slot gets its own clone of the empty stack.
					this.itemIconEntries[i].ItemStack = ItemStack.Empty.Clone();
				}
			}
			this.IsDirty = false;
		}
		base.Update(_dt);
	}

	private List<XUiC_BuffItemEntry> itemIconEntries = new List<XUiC_BuffItemEntry>();

	private List<ItemStack> cures = new List<ItemStack>();

	private List<ItemStack> causes = new List<ItemStack>();
}
