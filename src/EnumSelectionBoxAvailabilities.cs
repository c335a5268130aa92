/// <summary>
/// Options for a selection box; the values 1 and 2 are separate bits, so both together make 3.
/// </summary>
public enum EnumSelectionBoxAvailabilities
{
	CanSetInvisible = 1,
	CanShowProperties = 2
}
