/*
 * Subclasses the archetype preview window without adding or overriding any members.
 */
namespace ArchetypeUi{
internal class ArchetypePreviewWindowVariant: XUiC_ArchetypePreviewWindow{
}
}
