/// <summary>
/// The player's saved sign-in. LoginReset forgets the saved password, so the account window asks
/// again.
/// </summary>
public static class GameAuthData
{
	public static void LoginReset()
	{
		GamePrefs.Set(EnumGamePrefs.PlayerPassword, string.Empty);
		GamePrefs.Instance.Save();
	}
}
