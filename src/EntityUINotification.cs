/*
 * Something about an entity that its HUD shows as an icon: here a buff it has.
 */
public class EntityUINotification
{
	public EnumEntityUINotificationSubject Subject;

	public MultiBuff Buff;

	public EntityUINotification(MultiBuff _buff)
	{
		Subject = EnumEntityUINotificationSubject.Buff;
		Buff = _buff;
	}
}
