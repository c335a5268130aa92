/// <summary>
/// Entity model view: first person by default, or third person.
/// </summary>
public enum EnumEntityModelView
{
	FirstPerson,
	ThirdPerson
}
