/*
 * A whitespace node that carries its source line and column through IXmlLineInfo, captured from
 * the position passed at construction.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlWhitespace : XmlWhitespace, IXmlLineInfo
	{
		internal PositionXmlWhitespace(string strData, XmlDocument doc, IXmlLineInfo position) : base(strData, doc)
		{
			// A null position leaves HasLineInfo false and both numbers at their default of 0.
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
