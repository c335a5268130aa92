/*
 * A text node that also implements IXmlLineInfo. It stores the line and column of its source
 * position, copied when the node is built.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlText : XmlText, IXmlLineInfo
	{
		internal PositionXmlText(string strData, XmlDocument doc, IXmlLineInfo position) : base(strData, doc)
		{
			// No position means no copy: both numbers stay 0 and HasLineInfo is false.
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
