/*
 * A block of item config data that can list its values for display.
 */
using System.Collections.Generic;

namespace XMLData
{
	public interface IXMLData
	{
		List<IDataItem> GetDisplayValues(bool _recursive = true);
	}
}
