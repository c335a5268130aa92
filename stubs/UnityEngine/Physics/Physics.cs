// Stands in for the engine (UnityEngine): physics queries; there is no physics world, so nothing is ever hit.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		private static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
		private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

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

		public static bool CheckSphere(Vector3 _position, float _radius, int _layerMask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => false;

		public static Collider[] OverlapSphere(Vector3 _position, float _radius, int _layerMask = AllLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal) => new Collider[0];

		public static void IgnoreCollision(Collider _collider1, Collider _collider2, bool _ignore = true)
		{
			if (_ignore)
			{
				ignoredPairs.Add((_collider1, _collider2));
				ignoredPairs.Add((_collider2, _collider1));
			}
			else
			{
				ignoredPairs.Remove((_collider1, _collider2));
				ignoredPairs.Remove((_collider2, _collider1));
			}
		}

		public static bool GetIgnoreCollision(Collider _collider1, Collider _collider2) => ignoredPairs.Contains((_collider1, _collider2));

		public static void IgnoreLayerCollision(int _layer1, int _layer2, bool _ignore = true)
		{
			if (_ignore)
			{
				ignoredLayers.Add((_layer1, _layer2));
				ignoredLayers.Add((_layer2, _layer1));
			}
			else
			{
				ignoredLayers.Remove((_layer1, _layer2));
				ignoredLayers.Remove((_layer2, _layer1));
			}
		}

		public static bool GetIgnoreLayerCollision(int _layer1, int _layer2) => ignoredLayers.Contains((_layer1, _layer2));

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
