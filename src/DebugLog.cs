/*
 * Debug messages under the name of what they concern.
 */
public static class DebugLog
{
	public static void To(string _msg, string _channel)
	{
		Log.Out("[" + _channel + "] " + _msg);
	}
}
