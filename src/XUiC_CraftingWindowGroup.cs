/*
 * The crafting queue of a crafting window group. Each queued job waits its recipe's crafting time
 * (times its count), one job after the other, and then puts its output into the player's
 * inventory (dropped at the player's feet when full): recipe.count items per craft, or for a repair
 * the repaired item. The queue keeps running while the windows are closed.
 */
using System.Collections.Generic;
using UnityEngine;

public class XUiC_CraftingWindowGroup : XUiController
{
	private class Job
	{
		public Recipe Recipe;

		public int Count;

		public float TimeLeft;

		public ItemValue RepairItem;

		public int RepairAmount;
	}

	private const int QueueSize = 4;

	private readonly List<Job> queue = new List<Job>();

	public bool AddItemToQueue(Recipe _recipe, int _count)
	{
		return enqueue(new Job
		{
			Recipe = _recipe,
			Count = _count,
			TimeLeft = XUiM_Recipes.GetRecipeCraftTime(_recipe) * _count
		});
	}

	public bool AddRepairItemToQueue(Recipe _recipe, ItemValue _repairItem, int _repairAmount)
	{
		return enqueue(new Job
		{
			Recipe = _recipe,
			Count = 1,
			TimeLeft = _recipe.craftingTime,
			RepairItem = _repairItem,
			RepairAmount = _repairAmount
		});
	}

	private bool enqueue(Job _job)
	{
		if (queue.Count >= QueueSize)
		{
			return false;
		}
		queue.Add(_job);
		RefreshBindings(false);
		return true;
	}

	public override bool AlwaysUpdate()
	{
		return queue.Count > 0;
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (queue.Count == 0)
		{
			return;
		}
		Job job = queue[0];
		job.TimeLeft -= _dt;
		if (job.TimeLeft > 0f)
		{
			return;
		}
		queue.RemoveAt(0);
		ItemStack output;
		if (job.RepairItem != null)
		{
			ItemValue repaired = job.RepairItem.Clone();
			repaired.UseTimes = Mathf.Max(0, repaired.UseTimes - job.RepairAmount);
			output = new ItemStack(repaired, 1);
		}
		else
		{
			output = new ItemStack(new ItemValue(job.Recipe.itemValueType, false), job.Recipe.count * job.Count);
		}
		if (!XUi.Instance.PlayerInventory.AddItem(output, true))
		{
			XUi.Instance.PlayerInventory.DropItem(output);
		}
		RefreshBindings(false);
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		if (_binding.FieldName == "queuecount")
		{
			_value = queue.Count.ToString();
			return true;
		}
		return false;
	}
}
