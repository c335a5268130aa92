using UnityEngine;

namespace Legacy
{
	/// <summary>
	/// Walks an entity along its current path: each tick it drops the points already reached and
	/// steers the move helper to the next one. A path on which the entity makes no headway for
	/// three seconds is dropped, so the AI finds another (or breaks what is in the way).
	/// </summary>
	public class PathNavigate
	{
		private const int cStuckTicks = 60;

		private EntityAlive theEntity;

		private float pathSearchRange;

		private PathEntity currentPath;

		private float speed;

		private bool canDrown;

		private bool inWater;

		private bool breakDoors;

		private int ticksSinceProgress;

		private Vector3 progressPos;

		public PathNavigate(EntityAlive _entity, World _world, float _pathSearchRange)
		{
			theEntity = _entity;
			pathSearchRange = _pathSearchRange;
		}

		public void setCanDrown(bool _b)
		{
			canDrown = _b;
		}

		/// <summary>
		/// Lets paths go through water.
		/// </summary>
		public void setInWater(bool _b)
		{
			inWater = _b;
		}

		public bool CanSwim()
		{
			return inWater;
		}

		public void setBreakDoors(bool _b)
		{
			breakDoors = _b;
		}

		public bool IsBreakDoors()
		{
			return breakDoors;
		}

		public PathEntity getPath()
		{
			return currentPath;
		}

		public void clearPathEntity()
		{
			currentPath = null;
		}

		/// <summary>
		/// Follows _path at _speed from now on; null (or an empty path) stops following.
		/// </summary>
		public bool SetPath(PathEntity _path, float _speed)
		{
			if (_path == null || _path.getCurrentPathLength() == 0)
			{
				currentPath = null;
				return false;
			}
			currentPath = _path;
			speed = _speed;
			ticksSinceProgress = 0;
			progressPos = theEntity.position;
			return true;
		}

		public bool noPathAndNotPlanningOne()
		{
			return (currentPath == null || currentPath.isFinished()) && !PathFinderThread.Instance.IsCalculatingPath(theEntity.entityId);
		}

		/// <summary>
		/// A path to _target found at once (null when the target is beyond the search range,
		/// wider when the entity is alert).
		/// </summary>
		public PathEntity GetPathToEntity(EntityAlive _target, bool _bAlert)
		{
			float range = _bAlert ? pathSearchRange * 2f : pathSearchRange;
			if (theEntity.GetDistanceSq(_target) > range * range)
			{
				return null;
			}
			return PathFinderThread.Instance.FindPathNow(theEntity, _target.GetPosition());
		}

		public void onUpdateNavigation()
		{
			if (currentPath == null || currentPath.isFinished())
			{
				return;
			}
			Vector3 pos = theEntity.position;
			while (!currentPath.isFinished())
			{
				PathPoint point = currentPath.getPathPointFromIndex(currentPath.getCurrentPathIndex());
				Vector3 target = point.AdjustedPositionForEntity(theEntity);
				float dx = target.x - pos.x;
				float dz = target.z - pos.z;
				if (dx * dx + dz * dz > 0.12f || Mathf.Abs(target.y - pos.y) > 1.1f)
				{
					break;
				}
				currentPath.incrementPathIndex();
			}
			if (currentPath.isFinished())
			{
				theEntity.setMoveForward(0f);
				return;
			}
			if ((pos - progressPos).sqrMagnitude > 1f)
			{
				progressPos = pos;
				ticksSinceProgress = 0;
			}
			else if (++ticksSinceProgress > cStuckTicks && !theEntity.IsBreakingBlocks && !theEntity.IsBreakingDoors)
			{
				currentPath = null;
				theEntity.setMoveForward(0f);
				return;
			}
			theEntity.getMoveHelper().setMoveTo(currentPath.getPathPointFromIndex(currentPath.getCurrentPathIndex()), speed);
		}
	}
}
