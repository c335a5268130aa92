// Stands in for UMA's character system: src/ imports UMA.CharacterSystem but uses none of its members, so only the namespace is declared.
namespace UMA.CharacterSystem
{
	public static class NamespaceMarker
	{
	}
}
