// Stands in for the engine (UnityEngine): physics queries; there is no physics world, so nothing is ever hit.

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>
		/// Every query in this stub misses: the Raycast, SphereCast and Linecast overloads return
		/// false with a default hit, and RaycastAll returns an empty array, unlike Unity, which
		/// tests them against the scene's colliders.
		/// </summary>
		public static bool Raycast(Vector3 _origin, Vector3 _direction, float _maxDistance = float.PositiveInfinity, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => false;

		public static bool Raycast(Vector3 _origin, Vector3 _direction, out RaycastHit _hitInfo, float _maxDistance = float.PositiveInfinity, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => Miss(out _hitInfo);

		public static bool Raycast(Ray _ray, float _maxDistance = float.PositiveInfinity, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => false;

		public static bool Raycast(Ray _ray, out RaycastHit _hitInfo, float _maxDistance = float.PositiveInfinity, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => Miss(out _hitInfo);

		public static RaycastHit[] RaycastAll(Ray _ray, float _maxDistance = float.PositiveInfinity, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => new RaycastHit[0];

		public static RaycastHit[] RaycastAll(Vector3 _origin, Vector3 _direction, float _maxDistance = float.PositiveInfinity, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => new RaycastHit[0];

		public static bool SphereCast(Vector3 _origin, float _radius, Vector3 _direction, out RaycastHit _hitInfo, float _maxDistance = float.PositiveInfinity, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => Miss(out _hitInfo);

		public static bool SphereCast(Ray _ray, float _radius, float _maxDistance = float.PositiveInfinity, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => false;

		public static bool SphereCast(Ray _ray, float _radius, out RaycastHit _hitInfo, float _maxDistance = float.PositiveInfinity, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => Miss(out _hitInfo);

		public static bool Linecast(Vector3 _start, Vector3 _end, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => false;

		public static bool Linecast(Vector3 _start, Vector3 _end, out RaycastHit _hitInfo, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => Miss(out _hitInfo);

		private static bool Miss(out RaycastHit _hitInfo)
		{
			_hitInfo = default(RaycastHit);
			return false;
		}
	}

	public enum QueryTriggerInteraction
	{
		UseGlobal,
		Ignore,
		Collide
	}
}
