using System.Collections.Generic;

/// <summary>
/// The blood moon: every seventh night from 22:00 to 04:00. While it lasts every player is in a
/// party (players within 30 blocks of each other share one) and each party gets its horde, a
/// creature a second at most.
/// </summary>
public class AIDirectorBloodMoonComponent : AIDirectorComponent
{
	private const int cFrequencyDays = 7;

	private const int cStartHour = 22;

	private const int cEndHour = 4;

	private const double cSpawnInterval = 1.0;

	private bool bloodMoonActive;

	private List<AIDirectorBloodMoonParty> parties = new List<AIDirectorBloodMoonParty>();

	private double spawnTimer;

	public bool BloodMoonActive
	{
		get
		{
			return bloodMoonActive;
		}
	}

	public override void Tick(double _dt)
	{
		TimeSeek();
		if (!bloodMoonActive)
		{
			return;
		}
		World world = Director.World;
		int day = GameUtils.WorldTimeToDays(world.worldTime);
		foreach (EntityPlayer player in world.GetPlayers())
		{
			if (player.bloodMoonParty == null && !player.IsDead() && parties.TrueForAll(p => !p.TryAddPlayer(player)))
			{
				parties.Add(new AIDirectorBloodMoonParty(player, this, day));
			}
		}
		spawnTimer -= _dt;
		bool canSpawn = spawnTimer <= 0.0;
		if (canSpawn)
		{
			spawnTimer = cSpawnInterval;
		}
		for (int i = parties.Count - 1; i >= 0; i--)
		{
			parties[i].Tick(world, _dt, canSpawn);
			if (parties[i].IsEmpty)
			{
				parties.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Starts or ends the blood moon as the (possibly just changed) world time says.
	/// </summary>
	public void TimeSeek()
	{
		ulong time = Director.World.worldTime;
		int day = GameUtils.WorldTimeToDays(time);
		int hour = GameUtils.WorldTimeToHours(time);
		bool active = (day % cFrequencyDays == 0 && hour >= cStartHour) || (day > 1 && (day - 1) % cFrequencyDays == 0 && hour < cEndHour);
		if (active == bloodMoonActive)
		{
			return;
		}
		bloodMoonActive = active;
		Log.Out(active ? "Blood moon starts on day " + day : "Blood moon is over");
		if (!active)
		{
			foreach (EntityPlayer player in Director.World.GetPlayers())
			{
				player.bloodMoonParty = null;
			}
			parties.Clear();
		}
	}

	public void PlayerLoggedOut(EntityPlayer _player)
	{
		foreach (AIDirectorBloodMoonParty party in parties)
		{
			party.PlayerLoggedOut(_player);
		}
		_player.bloodMoonParty = null;
	}
}
