// Stands in for UMA's RaceLibrary: the races known to the scene, looked up by name.
using System.Collections.Generic;
using UnityEngine;

namespace UMA
{
	public class RaceLibrary : MonoBehaviour
	{
		readonly Dictionary<string, RaceData> races = new Dictionary<string, RaceData>();

		/// <summary>
		/// The race of that name; one the library does not hold is made and kept, so the same name
		/// always gives the same race.
		/// </summary>
		public RaceData GetRace(string _name)
		{
			RaceData race;
			if (!races.TryGetValue(_name, out race))
			{
				race = new RaceData(_name);
				races.Add(_name, race);
			}
			return race;
		}
	}
}
