using System.Collections.Generic;
using UnityEngine;

namespace Legacy
{
	/// <summary>
	/// Finds paths for entities over the world's blocks (A* on the block grid: walking, stepping
	/// one block up, dropping up to three, climbing ladders, swimming, and for door breakers
	/// through doors). FindPath works out the path at once and keeps it until the entity's next
	/// tick takes it with GetPath. A target it cannot reach gives the path to the nearest block.
	/// </summary>
	public class PathFinderThread
	{
		public struct PathInfo
		{
			public PathEntity path;

			public float speed;
		}

		private const int cMaxNodes = 3000;

		private const int cMaxDrop = 3;

		private static PathFinderThread instance;

		private Dictionary<int, PathInfo> foundPaths = new Dictionary<int, PathInfo>();

		public static PathFinderThread Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PathFinderThread();
				}
				return instance;
			}
		}

		public void FindPath(EntityAlive _entity, Vector3 _target, float _speed, EAIBase _aiTask)
		{
			PathInfo info;
			info.path = FindPathNow(_entity, _target);
			info.speed = _speed;
			foundPaths[_entity.entityId] = info;
		}

		/// <summary>
		/// Takes the path found for the entity; its path is null when none waits.
		/// </summary>
		public PathInfo GetPath(int _entityId)
		{
			PathInfo info;
			if (foundPaths.TryGetValue(_entityId, out info))
			{
				foundPaths.Remove(_entityId);
			}
			return info;
		}

		public bool IsCalculatingPath(int _entityId)
		{
			return foundPaths.ContainsKey(_entityId);
		}

		public PathEntity FindPathNow(EntityAlive _entity, Vector3 _target)
		{
			PathNavigate nav = _entity.getNavigator();
			World world = _entity.world;
			Vector3i start = new Vector3i(Utils.Fastfloor(_entity.position.x), Utils.Fastfloor(_entity.position.y + 0.1f), Utils.Fastfloor(_entity.position.z));
			Vector3i goal = World.worldToBlockPos(_target);
			bool doors = nav.IsBreakDoors();
			bool swim = nav.CanSwim();
			int range = Mathf.Max(Mathf.Abs(goal.x - start.x), Mathf.Abs(goal.z - start.z)) + 16;

			Dictionary<Vector3i, Vector3i> cameFrom = new Dictionary<Vector3i, Vector3i>();
			Dictionary<Vector3i, float> cost = new Dictionary<Vector3i, float>();
			HashSet<Vector3i> closed = new HashSet<Vector3i>();
			PriorityQueue<Vector3i, float> open = new PriorityQueue<Vector3i, float>();
			cost[start] = 0f;
			open.Enqueue(start, heuristic(start, goal));
			Vector3i best = start;
			float bestH = heuristic(start, goal);
			while (open.Count > 0 && closed.Count < cMaxNodes)
			{
				Vector3i cur = open.Dequeue();
				if (!closed.Add(cur))
				{
					continue;
				}
				float h = heuristic(cur, goal);
				if (h < bestH)
				{
					bestH = h;
					best = cur;
				}
				if (cur.x == goal.x && cur.z == goal.z && Mathf.Abs(cur.y - goal.y) <= 1)
				{
					best = cur;
					break;
				}
				for (int dir = 0; dir < 6; dir++)
				{
					Vector3i next;
					float stepCost;
					if (!neighbour(world, cur, dir, doors, swim, out next, out stepCost) || closed.Contains(next) || Mathf.Abs(next.x - start.x) > range || Mathf.Abs(next.z - start.z) > range)
					{
						continue;
					}
					float c = cost[cur] + stepCost;
					float old;
					if (cost.TryGetValue(next, out old) && old <= c)
					{
						continue;
					}
					cost[next] = c;
					cameFrom[next] = cur;
					open.Enqueue(next, c + heuristic(next, goal));
				}
			}
			List<PathPoint> points = new List<PathPoint>();
			for (Vector3i p = best; ; p = cameFrom[p])
			{
				PathPoint point = new PathPoint(p.x, p.y, p.z);
				point.isClimb = isLadder(world, p.x, p.y, p.z);
				points.Add(point);
				if (!cameFrom.ContainsKey(p))
				{
					break;
				}
			}
			points.Reverse();
			return new PathEntity(points.ToArray());
		}

		private static float heuristic(Vector3i _a, Vector3i _b)
		{
			return Mathf.Abs(_a.x - _b.x) + Mathf.Abs(_a.y - _b.y) + Mathf.Abs(_a.z - _b.z);
		}

		/// <summary>
		/// The block reached from _cur in direction 0-3 (x+, x-, z+, z-: level, one up or dropping),
		/// 4 (up a ladder or through water) or 5 (down a ladder or through water).
		/// </summary>
		private static bool neighbour(World _world, Vector3i _cur, int _dir, bool _doors, bool _swim, out Vector3i _next, out float _cost)
		{
			_cost = 1f;
			if (_dir >= 4)
			{
				int dy = _dir == 4 ? 1 : -1;
				_next = new Vector3i(_cur.x, _cur.y + dy, _cur.z);
				bool climbable = isLadder(_world, _cur.x, _cur.y, _cur.z) || isLadder(_world, _next.x, _next.y, _next.z) || (_swim && isWater(_world, _cur.x, _cur.y, _cur.z));
				return climbable && IsWalkable(_world, _next.x, _next.y, _next.z, _doors, _swim);
			}
			int x = _cur.x + (_dir == 0 ? 1 : (_dir == 1 ? -1 : 0));
			int z = _cur.z + (_dir == 2 ? 1 : (_dir == 3 ? -1 : 0));
			_next = new Vector3i(x, _cur.y, z);
			if (IsWalkable(_world, x, _cur.y, z, _doors, _swim))
			{
				_cost += isDoor(_world, x, _cur.y, z) || isDoor(_world, x, _cur.y + 1, z) ? 4f : 0f;
				return true;
			}
			if (isPassable(_world, _cur.x, _cur.y + 2, _cur.z, false) && IsWalkable(_world, x, _cur.y + 1, z, _doors, _swim))
			{
				_next.y++;
				_cost = 2f;
				return true;
			}
			if (!isPassable(_world, x, _cur.y, z, false) || !isPassable(_world, x, _cur.y + 1, z, false))
			{
				return false;
			}
			for (int y = _cur.y - 1; y >= _cur.y - cMaxDrop && y > 0; y--)
			{
				if (!isPassable(_world, x, y, z, false))
				{
					return false;
				}
				if (IsWalkable(_world, x, y, z, _doors, _swim))
				{
					_next.y = y;
					_cost = 1f + 0.5f * (_cur.y - y);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// An entity can be at the block: it and the block above are free (doors count as free for
		/// door breakers) and it stands on something, holds on to a ladder or swims.
		/// </summary>
		public static bool IsWalkable(World _world, int _x, int _y, int _z, bool _doors, bool _swim)
		{
			if (_y < 1 || _y > 254 || !isPassable(_world, _x, _y, _z, _doors) || !isPassable(_world, _x, _y + 1, _z, _doors))
			{
				return false;
			}
			return !isPassable(_world, _x, _y - 1, _z, false) || isLadder(_world, _x, _y, _z) || (_swim && (isWater(_world, _x, _y, _z) || isWater(_world, _x, _y - 1, _z)));
		}

		private static bool isPassable(World _world, int _x, int _y, int _z, bool _doors)
		{
			BlockValue bv = _world.GetBlock(_x, _y, _z);
			Block block = Block.list[bv.type];
			if (bv.type == 0 || block == null)
			{
				return true;
			}
			return !block.IsMovementBlocked(_world, new Vector3i(_x, _y, _z), bv, BlockFace.None) || (_doors && isDoor(_world, _x, _y, _z));
		}

		private static bool isDoor(World _world, int _x, int _y, int _z)
		{
			Block block = Block.list[_world.GetBlock(_x, _y, _z).type];
			return block != null && (block.HasTag(BlockTags.Door) || block.HasTag(BlockTags.Window));
		}

		private static bool isLadder(World _world, int _x, int _y, int _z)
		{
			Block block = Block.list[_world.GetBlock(_x, _y, _z).type];
			return block != null && block.IsElevator();
		}

		private static bool isWater(World _world, int _x, int _y, int _z)
		{
			Block block = Block.list[_world.GetBlock(_x, _y, _z).type];
			return block != null && block.blockMaterial != null && block.blockMaterial.IsLiquid;
		}
	}
}
