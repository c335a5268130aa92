/// <summary>
/// Holds a named slot with its bundle, slot data and optional overlay; Save writes these from
/// Archetypes.AltHairSlots.
/// </summary>
public class UMAAltSlot
{
    public string Name;
    public Archetype.ArchetypeBundle Bundle;
    public UMASlot SlotData;
    public string AltOverlay;

    public UMAAltSlot()
    {
    }
}
