/// <summary>
/// Reasons a persistent player data change is reported: the ACL_ entries cover invites and removal,
/// followed by login, new and disconnect events.
/// </summary>
public enum EnumPersistentPlayerDataReason
{
	ACL_AcceptedInvite,
	ACL_DeclinedInvite,
	ACL_Invite,
	ACL_Removed,
	Login,
	New,
	Disconnected
}
