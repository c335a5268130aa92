/*
 * A significant-whitespace node that records its source line and column through IXmlLineInfo. The
 * values are copied once from the position given to the internal constructor.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlSignificantWhitespace : XmlSignificantWhitespace, IXmlLineInfo
	{
		internal PositionXmlSignificantWhitespace(string strData, XmlDocument doc, IXmlLineInfo position) : base(strData, doc)
		{
			// A null position leaves line and column at 0 and HasLineInfo false.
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
