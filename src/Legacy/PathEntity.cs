namespace Legacy
{
	/// <summary>
	/// A found path: its points from start to end and the index of the point walked to next.
	/// </summary>
	public class PathEntity
	{
		private PathPoint[] points;

		private int currentPathIndex;

		public PathEntity(PathPoint[] _points)
		{
			points = _points;
		}

		public bool isFinished()
		{
			return currentPathIndex >= points.Length;
		}

		public PathPoint getFinalPathPoint()
		{
			return points.Length > 0 ? points[points.Length - 1] : null;
		}

		public PathPoint getPathPointFromIndex(int _index)
		{
			return points[_index];
		}

		public int getCurrentPathLength()
		{
			return points.Length;
		}

		public int getCurrentPathIndex()
		{
			return currentPathIndex;
		}

		public void incrementPathIndex()
		{
			currentPathIndex++;
		}
	}
}
