/*
 * An entity reference node that carries its source line and column through IXmlLineInfo, copied
 * from the position handed to the internal constructor.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlEntityReference : XmlEntityReference, IXmlLineInfo
	{
		internal PositionXmlEntityReference(string name, XmlDocument doc, IXmlLineInfo position) : base(name, doc)
		{
			// If position is null, nothing is copied and HasLineInfo returns false.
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
