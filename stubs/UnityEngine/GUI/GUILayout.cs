// Stands in for the engine's (UnityEngine) automatic-layout GUI: nothing is laid out or drawn and no control is used.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static void BeginHorizontal(params GUILayoutOption[] _options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] _options)
		{
		}

		public static void EndVertical()
		{
		}

		public static Vector2 BeginScrollView(Vector2 _scrollPosition, params GUILayoutOption[] _options)
		{
			return _scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void Space(float _pixels)
		{
		}

		public static void Label(string _text, params GUILayoutOption[] _options)
		{
		}

		public static void Label(GUIContent _content, params GUILayoutOption[] _options)
		{
		}

		public static string TextField(string _text, params GUILayoutOption[] _options)
		{
			return _text;
		}

		public static string TextField(string _text, int _maxLength, params GUILayoutOption[] _options)
		{
			return _text;
		}

		public static bool Button(string _text, params GUILayoutOption[] _options)
		{
			return false;
		}

		public static bool Toggle(bool _value, string _text, params GUILayoutOption[] _options)
		{
			return _value;
		}

		public static float HorizontalSlider(float _value, float _leftValue, float _rightValue, params GUILayoutOption[] _options)
		{
			return _value;
		}

		public static GUILayoutOption Width(float _width)
		{
			return new GUILayoutOption(GUILayoutOption.Type.FixedWidth, _width);
		}

		public static GUILayoutOption Height(float _height)
		{
			return new GUILayoutOption(GUILayoutOption.Type.FixedHeight, _height);
		}

		public static GUILayoutOption ExpandHeight(bool _expand)
		{
			return new GUILayoutOption(GUILayoutOption.Type.StretchHeight, _expand);
		}
	}

	public sealed class GUILayoutOption
	{
		public enum Type
		{
			FixedWidth,
			FixedHeight,
			StretchHeight
		}

		public readonly Type type;
		public readonly object value;

		/// <summary>
		/// This constructor and the Type enum are public here, but Unity keeps both internal, so
		/// code built against this stub can call them where Unity's compiler would refuse it.
		/// </summary>
		public GUILayoutOption(Type _type, object _value)
		{
			this.type = _type;
			this.value = _value;
		}
	}

	public static class GUILayoutUtility
	{
		// Nothing is laid out, so the last control has no area.
		public static Rect GetLastRect()
		{
			return default(Rect);
		}
	}
}
