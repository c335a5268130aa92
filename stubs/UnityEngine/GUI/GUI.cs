// Stands in for the engine's (UnityEngine) immediate-mode GUI: nothing is drawn and no control is clicked or typed into.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool enabled = true;
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		private static GUISkin skinValue;

		/// <summary>
		/// Readable from anywhere, and built on first read with only a textArea style; Unity lets
		/// the skin be read only inside OnGUI and gives it many more styles.
		/// </summary>
		public static GUISkin skin
		{
			get
			{
				if (GUI.skinValue == null)
				{
					GUI.skinValue = new GUISkin();
				}
				return GUI.skinValue;
			}
			set { GUI.skinValue = value; }
		}

		public static void Label(Rect _position, string _text)
		{
		}

		public static void Label(Rect _position, string _text, GUIStyle _style)
		{
		}

		public static void Box(Rect _position, string _text)
		{
		}

		public static void Box(Rect _position, string _text, GUIStyle _style)
		{
		}

		public static void DrawTexture(Rect _position, Texture _image)
		{
		}

		public static bool Button(Rect _position, string _text)
		{
			return false;
		}

		public static bool Toggle(Rect _position, bool _value, string _text)
		{
			return _value;
		}

		public static string TextField(Rect _position, string _text, int _maxLength)
		{
			return _text;
		}

		public static void SetNextControlName(string _name)
		{
		}

		public static void FocusControl(string _name)
		{
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string _text)
		{
			this.text = _text;
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle = FontStyle.Normal;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();

		// A plain measure with no font: each character half the font size wide, each line the font size high.
		public Vector2 CalcSize(GUIContent _content)
		{
			float size = this.fontSize > 0 ? this.fontSize : 13f;
			string[] lines = (_content.text ?? string.Empty).Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = System.Math.Max(longest, line.Length);
			}
			return new Vector2(longest * size * 0.5f, lines.Length * size);
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle textArea = new GUIStyle();
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}
}
