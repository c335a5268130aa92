/*
 * A document fragment that records a source line and column through IXmlLineInfo. The values are
 * copied once at construction and cannot change afterwards.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlDocumentFragment : XmlDocumentFragment, IXmlLineInfo
	{
		internal PositionXmlDocumentFragment(XmlDocument doc, IXmlLineInfo position) : base(doc)
		{
			// With no position given, the line and column are 0 and HasLineInfo is false.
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
