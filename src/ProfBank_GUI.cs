/*
 * The names of the options windows' objects, looked up by their own name.
 */
public static class ProfBank_GUI
{
	public static class GUI_3
	{
		public static string SB(string _name)
		{
			return _name;
		}
	}
}
