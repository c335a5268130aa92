/*
 * An XML declaration node that also implements IXmlLineInfo. It records where the declaration
 * appeared, copying the line and column from the position argument in its internal constructor.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlDeclaration : XmlDeclaration, IXmlLineInfo
	{
		internal PositionXmlDeclaration(string version, string encoding, string standalone, XmlDocument doc, IXmlLineInfo position) : base(version, encoding, standalone, doc)
		{
			// If position is null, HasLineInfo stays false and line and column remain 0.
			if (position != null)
			{
				this.line = position.LineNumber;
				this.column = position.LinePosition;
				this.hasLineinfo = true;
			}
		}

		public bool HasLineInfo()
		{
			return this.hasLineinfo;
		}

		public int LineNumber
		{
			get
			{
				return this.line;
			}
		}

		public int LinePosition
		{
			get
			{
				return this.column;
			}
		}

		private int line;

		private int column;

		private bool hasLineinfo;
	}
}
