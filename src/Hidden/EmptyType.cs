/*
 * Declares an internal class whose only member is a public parameterless constructor.
 */
using UnityEngine.UI;

namespace Hidden
{
	internal class EmptyType
	{
		public EmptyType()
		{
		}
	}
}
