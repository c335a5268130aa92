/*
 * An XML comment node that carries its source line and column through IXmlLineInfo, copied from
 * the position passed to the internal constructor.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlComment : XmlComment, IXmlLineInfo
	{
		internal PositionXmlComment(string comment, XmlDocument doc, IXmlLineInfo position) : base(comment, doc)
		{
			// Null position: the fields keep their defaults and HasLineInfo stays false.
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
