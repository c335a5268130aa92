// Stands in for the engine (UnityEngine): 3D text and fonts, kept as plain values; nothing is drawn.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = string.Empty;
		public int fontSize;
		public Color color = Color.white;
		public TextAlignment alignment = TextAlignment.Left;
	}

	public class Font : Object
	{
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}
}
