/*
 * An XmlAttribute that also implements IXmlLineInfo. It records the source line and column given
 * at construction, so errors about an attribute's value can point back to its place in the file.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlAttribute : XmlAttribute, IXmlLineInfo
	{
		internal PositionXmlAttribute(string prefix, string localname, string nsURI, XmlDocument doc, IXmlLineInfo position) : base(prefix, localname, nsURI, doc)
		{
			// Without a position, both numbers stay 0 and HasLineInfo returns false.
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
