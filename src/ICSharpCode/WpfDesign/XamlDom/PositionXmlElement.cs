/*
 * An XmlElement that also implements IXmlLineInfo. It copies the line and column from the reader's
 * position when built, so later code can report where the element sat in the source.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlElement : XmlElement, IXmlLineInfo
	{
		internal PositionXmlElement(string prefix, string localname, string nsURI, XmlDocument doc, IXmlLineInfo position) : base(prefix, localname, nsURI, doc)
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
