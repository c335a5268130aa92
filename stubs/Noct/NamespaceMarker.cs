// Stands in for the Noct library: src/ imports Noct but uses none of its members, so only the namespace is declared.
namespace Noct
{
	public static class NamespaceMarker
	{
	}
}
