// Stands in for the engine (UnityEngine): ray with an origin and a unit direction.
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 originValue;
		private Vector3 directionValue;

		public Ray(Vector3 _origin, Vector3 _direction)
		{
			originValue = _origin;
			directionValue = _direction.normalized;
		}

		public Vector3 origin { get { return originValue; } set { originValue = value; } }
		public Vector3 direction { get { return directionValue; } set { directionValue = value.normalized; } }

		public Vector3 GetPoint(float _distance)
		{
			return originValue + directionValue * _distance;
		}

		public override string ToString()
		{
			return "Origin: " + originValue.ToString() + ", Dir: " + directionValue.ToString();
		}
	}
}
