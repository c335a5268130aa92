/*
 * Lays the streets of the hub generators.
 */
using System.Collections.Generic;
using RWG2.PathGenerators;
using UnityEngine;

namespace RWG2.HubGenerators
{
	public static class HubGenerationHelper
	{
		/// <summary>
		/// A street at _height (relative to the base height) from _start to _end, given as x, height,
		/// z; the global PathType lists the same kinds in the same order as the generators' one.
		/// </summary>
		public static void CreatePathFromTo(Vector2 _cellCenter, Vector3 _start, Vector3 _end, float _radius, BlockValue _material, global::PathType _type, ref List<PathAbstract> _paths, HubCell _hubCell, int _height)
		{
			CreatePathFromTo(_cellCenter, new Vector2(_start.x, _start.z), new Vector2(_end.x, _end.z), _radius, _material, (RWG2.PathGenerators.PathType)_type, ref _paths, _hubCell, _height);
		}

		/// <summary>
		/// A level street at _height from the end nearer the cell's centre to the other, added to
		/// _paths.
		/// </summary>
		public static void CreatePathFromTo(Vector2 _cellCenter, Vector2 _start, Vector2 _end, float _radius, BlockValue _material, RWG2.PathGenerators.PathType _type, ref List<PathAbstract> _paths, HubCell _hubCell, int _height)
		{
			if ((_end - _cellCenter).sqrMagnitude < (_start - _cellCenter).sqrMagnitude)
			{
				Vector2 t = _start;
				_start = _end;
				_end = t;
			}
			PathStreet street = new PathStreet(_start, _end, _hubCell, _height, _material, _radius);
			street.Type = _type;
			_paths.Add(street);
		}
	}
}
