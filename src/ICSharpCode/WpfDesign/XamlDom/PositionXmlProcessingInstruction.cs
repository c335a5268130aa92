/*
 * A processing instruction node that also implements IXmlLineInfo. It keeps the line and column
 * where the instruction appeared, captured from the position argument at construction.
 */
using System.Xml;

namespace ICSharpCode.WpfDesign.XamlDom
{
	public class PositionXmlProcessingInstruction : XmlProcessingInstruction, IXmlLineInfo
	{
		internal PositionXmlProcessingInstruction(string target, string data, XmlDocument doc, IXmlLineInfo position) : base(target, data, doc)
		{
			// When position is null, the fields stay at 0 and HasLineInfo reports false.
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
