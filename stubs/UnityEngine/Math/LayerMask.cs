// Stands in for the engine (UnityEngine): bit mask of layers, with the engine's built-in layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		// Layers 0..31; unnamed layers are empty.
		private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		private int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator int(LayerMask _mask) { return _mask.mask; }
		public static implicit operator LayerMask(int _value) { return new LayerMask { mask = _value }; }

		public static int NameToLayer(string _name)
		{
			if (string.IsNullOrEmpty(_name))
			{
				return -1;
			}
			return System.Array.IndexOf(names, _name);
		}

		public static int GetMask(params string[] _layerNames)
		{
			int result = 0;
			foreach (string name in _layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
				{
					result |= 1 << layer;
				}
			}
			return result;
		}
	}
}
