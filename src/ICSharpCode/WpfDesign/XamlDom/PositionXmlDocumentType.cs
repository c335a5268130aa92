/*
 * A DOCTYPE node that also implements IXmlLineInfo. It stores the line and column of its
 * declaration, taken from the position argument when the node is constructed.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlDocumentType : XmlDocumentType, IXmlLineInfo
	{
		internal PositionXmlDocumentType(string name, string publicId, string systemId, string internalSubset, XmlDocument doc, IXmlLineInfo position) : base(name, publicId, systemId, internalSubset, doc)
		{
			// A null position leaves both numbers at 0 and HasLineInfo false, so callers should
			// check HasLineInfo before trusting them.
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
