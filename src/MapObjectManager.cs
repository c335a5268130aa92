/*
 * The world's map objects by kind; a kind's list is what the map and compass draw.
 */
using System.Collections.Generic;

public class MapObjectManager
{
	private List<MapObject>[] lists = new List<MapObject>[(int)EnumMapObjectType.Last];

	public MapObjectManager()
	{
		for (int i = 0; i < this.lists.Length; i++)
		{
			this.lists[i] = new List<MapObject>();
		}
	}

	public void Add(MapObject _mapObject)
	{
		this.Remove(_mapObject.type, _mapObject.key);
		this.lists[(int)_mapObject.type].Add(_mapObject);
	}

	public void Remove(EnumMapObjectType _type, long _key)
	{
		this.lists[(int)_type].RemoveAll((MapObject _mo) => _mo.key == _key);
	}

	public List<MapObject> GetList(EnumMapObjectType _type)
	{
		return this.lists[(int)_type];
	}
}
