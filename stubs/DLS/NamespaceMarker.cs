// Stands in for the DLS package manager: src/ imports DLS.Package.PackageManager but uses none of its members, so only the namespace is declared.
namespace DLS.Package.PackageManager
{
	public static class NamespaceMarker
	{
	}
}
