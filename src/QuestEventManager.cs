/*
 * Routes gameplay actions to quest objectives through one shared instance that is created on first
 * use. Objectives subscribe to the typed events. Game code calls the matching past-tense method
 * (BlockPlaced, CraftedItem, NPCKilled and so on), which passes its argument to every current
 * subscriber and does nothing when there are none. Objectives that need a per-frame tick register
 * with AddObjectiveToBeUpdated and are driven by Update(updateTime) until they are removed.
 * Cleanup drops every subscription, the tick list and the instance itself, so the next read of
 * Current starts from an empty manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestEventManager
{
	/// <summary>
	/// Backing field for Current; it stays null until the first read and is reset by Cleanup.
	/// </summary>
	private static QuestEventManager instance;

	/// <summary>
	/// Objectives ticked by Update. AddObjectiveToBeUpdated keeps each entry unique, so an
	/// objective is ticked at most once per Update call.
	/// </summary>
	private List<BaseObjective> ObjectivesToBeUpdated = new List<BaseObjective>();

	/// <summary>
	/// Each private delegate holds the subscriber list of one public event below. The explicit
	/// add/remove accessors combine into and remove from these fields, so the raise methods and
	/// Cleanup can work on them directly.
	/// </summary>
	private QuestEvent_BlockEvent blockPickup;

	private QuestEvent_BlockEvent blockPlace;

	private QuestEvent_BlockEvent blockUpgrade;

	private QuestEvent_ItemStackActionEvent addItem;

	private QuestEvent_ItemStackActionEvent assembleItem;

	private QuestEvent_ItemStackActionEvent craftItem;

	private QuestEvent_ItemStackActionEvent exchangeFromItem;

	private QuestEvent_ItemStackActionEvent scrapItem;

	private QuestEvent_ItemValueActionEvent repairItem;

	private QuestEvent_SkillPointSpent spendSkillPoint;

	private QuestEvent_ItemValueActionEvent wearItem;

	private QuestEvent_WindowOpened windowOpened;

	private QuestEvent_OpenContainer openedContainer;

	private QuestEvent_NPCKilled animalKill;

	private QuestEvent_NPCKilled zombieKill;

	/// <summary>
	/// Created on first read, not at load time; after Cleanup the next read creates a new, empty
	/// manager.
	/// </summary>
	public static QuestEventManager Current
	{
		get
		{
			if (instance == null)
			{
				instance = new QuestEventManager();
			}
			return instance;
		}
	}

	public event QuestEvent_BlockEvent BlockPickup
	{
		add
		{
			blockPickup = (QuestEvent_BlockEvent)Delegate.Combine(blockPickup, value);
		}
		remove
		{
			blockPickup = (QuestEvent_BlockEvent)Delegate.Remove(blockPickup, value);
		}
	}

	public event QuestEvent_BlockEvent BlockPlace
	{
		add
		{
			blockPlace = (QuestEvent_BlockEvent)Delegate.Combine(blockPlace, value);
		}
		remove
		{
			blockPlace = (QuestEvent_BlockEvent)Delegate.Remove(blockPlace, value);
		}
	}

	public event QuestEvent_BlockEvent BlockUpgrade
	{
		add
		{
			blockUpgrade = (QuestEvent_BlockEvent)Delegate.Combine(blockUpgrade, value);
		}
		remove
		{
			blockUpgrade = (QuestEvent_BlockEvent)Delegate.Remove(blockUpgrade, value);
		}
	}

	public event QuestEvent_ItemStackActionEvent AddItem
	{
		add
		{
			addItem = (QuestEvent_ItemStackActionEvent)Delegate.Combine(addItem, value);
		}
		remove
		{
			addItem = (QuestEvent_ItemStackActionEvent)Delegate.Remove(addItem, value);
		}
	}

	public event QuestEvent_ItemStackActionEvent AssembleItem
	{
		add
		{
			assembleItem = (QuestEvent_ItemStackActionEvent)Delegate.Combine(assembleItem, value);
		}
		remove
		{
			assembleItem = (QuestEvent_ItemStackActionEvent)Delegate.Remove(assembleItem, value);
		}
	}

	public event QuestEvent_ItemStackActionEvent CraftItem
	{
		add
		{
			craftItem = (QuestEvent_ItemStackActionEvent)Delegate.Combine(craftItem, value);
		}
		remove
		{
			craftItem = (QuestEvent_ItemStackActionEvent)Delegate.Remove(craftItem, value);
		}
	}

	public event QuestEvent_ItemStackActionEvent ExchangeFromItem
	{
		add
		{
			exchangeFromItem = (QuestEvent_ItemStackActionEvent)Delegate.Combine(exchangeFromItem, value);
		}
		remove
		{
			exchangeFromItem = (QuestEvent_ItemStackActionEvent)Delegate.Remove(exchangeFromItem, value);
		}
	}

	public event QuestEvent_ItemStackActionEvent ScrapItem
	{
		add
		{
			scrapItem = (QuestEvent_ItemStackActionEvent)Delegate.Combine(scrapItem, value);
		}
		remove
		{
			scrapItem = (QuestEvent_ItemStackActionEvent)Delegate.Remove(scrapItem, value);
		}
	}

	public event QuestEvent_ItemValueActionEvent RepairItem
	{
		add
		{
			repairItem = (QuestEvent_ItemValueActionEvent)Delegate.Combine(repairItem, value);
		}
		remove
		{
			repairItem = (QuestEvent_ItemValueActionEvent)Delegate.Remove(repairItem, value);
		}
	}

	public event QuestEvent_SkillPointSpent SkillPointSpent
	{
		add
		{
			spendSkillPoint = (QuestEvent_SkillPointSpent)Delegate.Combine(spendSkillPoint, value);
		}
		remove
		{
			spendSkillPoint = (QuestEvent_SkillPointSpent)Delegate.Remove(spendSkillPoint, value);
		}
	}

	public event QuestEvent_ItemValueActionEvent WearItem
	{
		add
		{
			wearItem = (QuestEvent_ItemValueActionEvent)Delegate.Combine(wearItem, value);
		}
		remove
		{
			wearItem = (QuestEvent_ItemValueActionEvent)Delegate.Remove(wearItem, value);
		}
	}

	public event QuestEvent_WindowOpened WindowOpened
	{
		add
		{
			windowOpened = (QuestEvent_WindowOpened)Delegate.Combine(windowOpened, value);
		}
		remove
		{
			windowOpened = (QuestEvent_WindowOpened)Delegate.Remove(windowOpened, value);
		}
	}

	public event QuestEvent_OpenContainer ContainerOpened
	{
		add
		{
			openedContainer = (QuestEvent_OpenContainer)Delegate.Combine(openedContainer, value);
		}
		remove
		{
			openedContainer = (QuestEvent_OpenContainer)Delegate.Remove(openedContainer, value);
		}
	}

	public event QuestEvent_NPCKilled AnimalKill
	{
		add
		{
			animalKill = (QuestEvent_NPCKilled)Delegate.Combine(animalKill, value);
		}
		remove
		{
			animalKill = (QuestEvent_NPCKilled)Delegate.Remove(animalKill, value);
		}
	}

	public event QuestEvent_NPCKilled ZombieKill
	{
		add
		{
			zombieKill = (QuestEvent_NPCKilled)Delegate.Combine(zombieKill, value);
		}
		remove
		{
			zombieKill = (QuestEvent_NPCKilled)Delegate.Remove(zombieKill, value);
		}
	}

	/// <summary>
	/// Private so that Current is the only way to obtain an instance.
	/// </summary>
	private QuestEventManager()
	{
	}

	/// <summary>
	/// Each raise method first checks for subscribers, because invoking a null delegate would
	/// throw. When there are subscribers, all of them receive the argument in the order they
	/// subscribed.
	/// </summary>
	public void BlockPickedUp(string blockName)
	{
		if (blockPickup != null)
		{
			blockPickup(blockName);
		}
	}

	public void BlockPlaced(string blockName)
	{
		if (blockPlace != null)
		{
			blockPlace(blockName);
		}
	}

	public void BlockUpgraded(string blockName)
	{
		if (blockUpgrade != null)
		{
			blockUpgrade(blockName);
		}
	}

	public void ItemAdded(ItemStack newStack)
	{
		if (addItem != null)
		{
			addItem(newStack);
		}
	}

	public void AssembledItem(ItemStack newStack)
	{
		if (assembleItem != null)
		{
			assembleItem(newStack);
		}
	}

	public void CraftedItem(ItemStack newStack)
	{
		if (craftItem != null)
		{
			craftItem(newStack);
		}
	}

	public void ExchangedFromItem(ItemStack newStack)
	{
		if (exchangeFromItem != null)
		{
			exchangeFromItem(newStack);
		}
	}

	public void ScrappedItem(ItemStack newStack)
	{
		if (scrapItem != null)
		{
			scrapItem(newStack);
		}
	}

	public void RepairedItem(ItemValue newValue)
	{
		if (repairItem != null)
		{
			repairItem(newValue);
		}
	}

	public void WoreItem(ItemValue newValue)
	{
		if (wearItem != null)
		{
			wearItem(newValue);
		}
	}

	/// <summary>
	/// Subscribers receive only the skill's Name, not the Skill object, and skill is dereferenced
	/// only when there is at least one subscriber.
	/// </summary>
	public void SpendSkillPoint(Skill skill)
	{
		if (spendSkillPoint != null)
		{
			spendSkillPoint(skill.Name);
		}
	}

	public void OpenedWindow(string windowName)
	{
		if (windowOpened != null)
		{
			windowOpened(windowName);
		}
	}

	/// <summary>
	/// Unlike the other events, this one carries two values: the entity id and the container's
	/// block position.
	/// </summary>
	public void OpenedContainer(int entityId, Vector3i containerLocation)
	{
		if (openedContainer != null)
		{
			openedContainer(entityId, containerLocation);
		}
	}

	public void AnimalKilled(string animalName)
	{
		if (animalKill != null)
		{
			animalKill(animalName);
		}
	}

	public void ZombieKilled(string zombieName)
	{
		if (zombieKill != null)
		{
			zombieKill(zombieName);
		}
	}

	/// <summary>
	/// Classifies a killed entity and raises the matching kill event with its class name, looked up
	/// in EntityClass.list by entity.entityClass. Zombies and zombie dogs go to ZombieKill and
	/// animals to AnimalKill; any other entity raises nothing. It raises through Current rather
	/// than this instance, so after Cleanup the kill reaches the new manager.
	/// </summary>
	internal void NPCKilled(Entity entity)
	{
		if (entity is EntityZombie || entity is EntityZombieDog)
		{
			Current.ZombieKilled(EntityClass.list[entity.entityClass].entityClassName);
		}
		else if (entity is EntityAnimal)
		{
			Current.AnimalKilled(EntityClass.list[entity.entityClass].entityClassName);
		}
	}

	/// <summary>
	/// Duplicate adds are ignored, so an objective can call this repeatedly without being ticked
	/// twice per Update.
	/// </summary>
	public void AddObjectiveToBeUpdated(BaseObjective obj)
	{
		if (!ObjectivesToBeUpdated.Contains(obj))
		{
			ObjectivesToBeUpdated.Add(obj);
		}
	}

	/// <summary>
	/// Passes the same updateTime to every registered objective, in the order they were registered.
	/// </summary>
	public void Update(float updateTime)
	{
		for (int i = 0; i < ObjectivesToBeUpdated.Count; i++)
		{
			ObjectivesToBeUpdated[i].Update(updateTime);
		}
	}

	/// <summary>
	/// Removing an objective that was never added does nothing.
	/// </summary>
	public void RemoveObjectiveToBeUpdated(BaseObjective obj)
	{
		if (ObjectivesToBeUpdated.Contains(obj))
		{
			bool result = ObjectivesToBeUpdated.Remove(obj);
		}
	}

	/// <summary>
	/// Clears every event subscription, the tick list and the shared instance. Objectives and
	/// listeners are not re-attached automatically; they must register again through Current
	/// afterwards.
	/// </summary>
	public void Cleanup()
	{
		blockPickup = null;
		blockPlace = null;
		blockUpgrade = null;
		addItem = null;
		assembleItem = null;
		craftItem = null;
		exchangeFromItem = null;
		scrapItem = null;
		repairItem = null;
		spendSkillPoint = null;
		wearItem = null;
		windowOpened = null;
		openedContainer = null;
		animalKill = null;
		zombieKill = null;
		ObjectivesToBeUpdated = null;
		instance = null;
	}
}
