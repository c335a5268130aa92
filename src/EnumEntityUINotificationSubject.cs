/// <summary>
/// Subjects an entity UI notification can concern: Buff, Food, Water or CoreTemp.
/// </summary>
public enum EnumEntityUINotificationSubject
{
    Buff,
    Food,
    Water,
    CoreTemp
}
