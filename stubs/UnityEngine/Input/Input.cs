// Stands in for the engine's (UnityEngine) input: no key or mouse button is ever pressed and the mouse stays at the origin.
namespace UnityEngine
{
	public static class Input
	{
		public static bool anyKey
		{
			get { return false; }
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool GetKey(KeyCode _key)
		{
			return false;
		}

		public static bool GetKeyDown(KeyCode _key)
		{
			return false;
		}

		public static bool GetKeyUp(KeyCode _key)
		{
			return false;
		}

		public static bool GetMouseButton(int _button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int _button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int _button)
		{
			return false;
		}
	}

	public static class Cursor
	{
		// There is no cursor to change.
		public static void SetCursor(Texture2D _texture, Vector2 _hotspot, CursorMode _mode)
		{
		}
	}

	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}
}
