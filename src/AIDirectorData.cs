/*
 * What the AI director hears and smells: the noise kinds (how far a sound carries) and the smells
 * (how far and how strongly a player smells, and when the item is only on the belt), by name.
 * The smells come from the weather survival config.
 */
using System.Collections.Generic;

public class AIDirectorData
{
	public class Noise
	{
		public float range;

		public float ttl;

		public float muffledWhenCrouched = 1f;
	}

	public class Smell
	{
		public string name;

		public float range;

		public float strength;

		public float beltRange;

		public float beltStrength;

		public Smell(string _name, float _range, float _strength, float _beltRange, float _beltStrength)
		{
			this.name = _name;
			this.range = _range;
			this.strength = _strength;
			this.beltRange = _beltRange;
			this.beltStrength = _beltStrength;
		}
	}

	private static Dictionary<string, Smell> smells;

	public static void InitStatic()
	{
		AIDirectorData.smells = new Dictionary<string, Smell>();
	}

	public static void Cleanup()
	{
		if (AIDirectorData.smells != null)
		{
			AIDirectorData.smells.Clear();
		}
	}

	public static void AddSmell(Smell _smell)
	{
		AIDirectorData.smells[_smell.name] = _smell;
	}

	public static bool FindSmell(string _name, out Smell _smell)
	{
		_smell = null;
		return _name != null && AIDirectorData.smells != null && AIDirectorData.smells.TryGetValue(_name, out _smell);
	}
}
