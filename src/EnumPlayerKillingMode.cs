/// <summary>
/// Player-versus-player rules, numbered from NoKilling at 0 to KillEveryone at 3.
/// </summary>
public enum EnumPlayerKillingMode
{
	NoKilling,
	KillAlliesOnly,
	KillStrangersOnly,
	KillEveryone
}
