/// <summary>
/// Notified when a UI notification is added to or removed from an entity.
/// </summary>
public interface IEntityUINotificationChanged
{
	void EntityUINotificationAdded(EntityUINotification _notification);

	void EntityUINotificationRemoved(EntityUINotification _notification);
}
