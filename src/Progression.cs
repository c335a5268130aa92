/*
 * The player's progression settings from progression.xml: the highest player level. The skills
 * themselves are in Skills.AllSkills.
 */
public class Progression
{
	public static int MaxLevel = 100;

	public static void Cleanup()
	{
		Progression.MaxLevel = 100;
		Skills.AllSkills.Clear();
	}
}
