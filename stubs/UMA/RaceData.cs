// Stands in for UMA's RaceData: a race (body base) by name.
namespace UMA
{
	public class RaceData
	{
		public string raceName;

		public RaceData(string _raceName)
		{
			raceName = _raceName;
		}
	}
}
