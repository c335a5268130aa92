/*
 * A CDATA section node that keeps the line and column of its source position through IXmlLineInfo,
 * captured once in the internal constructor.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlCDataSection : XmlCDataSection, IXmlLineInfo
	{
		internal PositionXmlCDataSection(string data, XmlDocument doc, IXmlLineInfo position) : base(data, doc)
		{
			// A null position leaves the node reporting no line info, with both numbers at 0.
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
