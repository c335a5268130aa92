/*
 * What a spawner sends at each game stage (from GameStage.xml): per stage, a list of spawns of an
 * entity group with a count, an interval between spawns, a duration and a limit on the living.
 */
using System.Collections.Generic;

public class GameStageDefinition
{
	public class Spawn
	{
		public string groupName;

		public int spawnCount;

		public int interval;

		public float minScaled;

		public ulong duration;

		public int maxAlive;

		public Spawn(string _groupName, int _spawnCount, int _interval, float _minScaled, ulong _duration)
		{
			this.groupName = _groupName;
			this.spawnCount = _spawnCount;
			this.interval = _interval;
			this.minScaled = _minScaled;
			this.duration = _duration;
		}
	}

	public class Stage
	{
		public int stageNum;

		private List<Spawn> spawns = new List<Spawn>();

		public Stage(int _stageNum)
		{
			this.stageNum = _stageNum;
		}

		public void AddSpawn(Spawn _spawn)
		{
			this.spawns.Add(_spawn);
		}

		public Spawn GetSpawn(int _index)
		{
			return (_index >= 0 && _index < this.spawns.Count) ? this.spawns[_index] : null;
		}
	}

	/// <summary>
	/// A stage to use instead of the players' (for testing); 0 or less: none.
	/// </summary>
	public static int ForceGameStage;

	private static Dictionary<string, GameStageDefinition> definitions = new Dictionary<string, GameStageDefinition>();

	public string name;

	private List<Stage> stages = new List<Stage>();

	public GameStageDefinition(string _name)
	{
		this.name = _name;
	}

	public static void AddGameStage(GameStageDefinition _definition)
	{
		GameStageDefinition.definitions[_definition.name] = _definition;
	}

	public static GameStageDefinition GetGameStage(string _name)
	{
		GameStageDefinition definition;
		return GameStageDefinition.definitions.TryGetValue(_name, out definition) ? definition : null;
	}

	public static void Clear()
	{
		GameStageDefinition.definitions.Clear();
	}

	public void AddStage(Stage _stage)
	{
		this.stages.Add(_stage);
		this.stages.Sort((Stage _a, Stage _b) => _a.stageNum.CompareTo(_b.stageNum));
	}

	/// <summary>
	/// The highest stage not above _gameStage (the lowest if all are above).
	/// </summary>
	public Stage GetStage(int _gameStage)
	{
		Stage found = null;
		foreach (Stage stage in this.stages)
		{
			if (stage.stageNum <= _gameStage || found == null)
			{
				found = stage;
			}
		}
		return found;
	}
}
