using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One AI task of an entity, run by its EAITaskList: CanExecute says whether it wants to start,
/// Start begins it, Update runs each tick while Continue holds, Reset ends it. Tasks sharing a
/// MutexBits bit do not run together; the lower priority number wins.
/// </summary>
public abstract class EAIBase
{
	protected EntityAlive theEntity;

	public int MutexBits;

	public virtual void SetEntity(EntityAlive _theEntity)
	{
		theEntity = _theEntity;
	}

	public virtual void SetPar1(string _par1)
	{
	}

	public virtual void SetPar2(string _par2)
	{
	}

	public abstract bool CanExecute();

	public virtual bool Continue()
	{
		return CanExecute();
	}

	public virtual void Start()
	{
	}

	public virtual void Reset()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Whether a path found for the entity must not be used while this task runs.
	/// </summary>
	public virtual bool IsPathUsageBlocked(Legacy.PathEntity _path)
	{
		return false;
	}

	/// <summary>
	/// The entity has somewhere to go: an attack target, a position to investigate or a director
	/// marker.
	/// </summary>
	public static bool EntityHasTarget(EntityAlive _entity)
	{
		return _entity.GetAttackTarget() != null || _entity.HasInvestigatePosition || _entity.CurrentDirectorMarker != null;
	}

	public static Vector3 GetTargetPos(EntityAlive _entity)
	{
		if (_entity.GetAttackTarget() != null)
		{
			return _entity.GetAttackTarget().GetPosition();
		}
		if (_entity.HasInvestigatePosition)
		{
			return _entity.InvestigatePosition;
		}
		if (_entity.CurrentDirectorMarker != null)
		{
			return _entity.CurrentDirectorMarker.TargetPosition;
		}
		return _entity.GetPosition();
	}

	/// <summary>
	/// The entity classes named in a task parameter, e.g. "EntityPlayer,EntityAnimal".
	/// </summary>
	protected static List<Type> parseClasses(string _names)
	{
		List<Type> classes = new List<Type>();
		foreach (string name in _names.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			Type type = Type.GetType(name);
			if (type != null)
			{
				classes.Add(type);
			}
		}
		return classes;
	}

	/// <summary>
	/// The nearest entity of one of the classes within _maxDistance that _accept takes, or null.
	/// </summary>
	protected EntityAlive findNearest(List<Type> _classes, float _maxDistance, Predicate<EntityAlive> _accept)
	{
		List<Entity> found = new List<Entity>();
		List<Entity> entities = theEntity.world.Entities.list;
		for (int i = 0; i < entities.Count; i++)
		{
			Entity e = entities[i];
			if (e != theEntity && e is EntityAlive && theEntity.GetDistanceSq(e) <= _maxDistance * _maxDistance && _classes.Exists(t => t.IsInstanceOfType(e)))
			{
				found.Add(e);
			}
		}
		found.Sort(new EAISetNearestEntityAsTargetSorter(theEntity));
		foreach (Entity e in found)
		{
			if (_accept((EntityAlive)e))
			{
				return (EntityAlive)e;
			}
		}
		return null;
	}

	public override string ToString()
	{
		return GetType().Name;
	}
}
