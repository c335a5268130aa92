/*
 * Something shown on the map and the compass: its kind, key, position and how its icon looks.
 * Subclasses give waypoints, sleeping bags and the like their own name and icon.
 */
using UnityEngine;

public class MapObject
{
	public EnumMapObjectType type;

	public long key;

	protected Vector3 position;

	protected Entity entity;

	protected bool bSelectable;

	public MapObject(EnumMapObjectType _type, Vector3 _position, long _key, Entity _entity, bool _bSelectable)
	{
		this.type = _type;
		this.position = _position;
		this.key = _key;
		this.entity = _entity;
		this.bSelectable = _bSelectable;
	}

	/// <summary>
	/// An entity's map object moves with it.
	/// </summary>
	public virtual Vector3 GetPosition()
	{
		return (this.entity != null) ? this.entity.position : this.position;
	}

	public virtual Vector3 GetRotation()
	{
		return (this.entity != null) ? this.entity.rotation : Vector3.zero;
	}

	public virtual string GetName()
	{
		return (this.entity != null) ? this.entity.ToString() : this.type.ToString();
	}

	public virtual string GetMapIcon()
	{
		return "ui_game_symbol_" + this.type.ToString().ToLowerInvariant();
	}

	public virtual string GetCompassIcon()
	{
		return this.GetMapIcon();
	}

	public virtual Color GetMapIconColor()
	{
		return Color.white;
	}

	public virtual Vector3 GetMapIconScale()
	{
		return Vector3.one;
	}

	public virtual int GetLayerForMapIcon()
	{
		return 2;
	}

	public virtual bool IsMapIconEnabled()
	{
		return true;
	}

	public virtual bool IsMapIconBlinking()
	{
		return false;
	}

	public virtual bool IsOnCompass()
	{
		return this.type != EnumMapObjectType.Entity;
	}

	public virtual bool IsShowName()
	{
		return this.bSelectable;
	}

	public virtual bool IsCenterOnLeftBottomCorner()
	{
		return false;
	}
}
