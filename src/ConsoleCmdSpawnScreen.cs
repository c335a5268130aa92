/*
 * Console command that restarts the local player's spawn-in fade by writing the current game time
 * and a playing flag into EntityPlayerLocal's static fields. An optional first argument overrides
 * the effect speed, and the command then echoes the duration and speed now in effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdSpawnScreen : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"player.spawnscreen"
		};
	}

	public override string GetDescription()
	{
		return "Starts a scripted graphical wakeup-like fade inspecific to the spawning process";
	}

	public override string GetHelp()
	{
		return "Effectively runs player.displayoff " + EntityPlayerLocal.spawnInEffectDuration.ToString() + " " + EntityPlayerLocal.spawnInEffectSpeed.ToString();
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		// Both statics are set on every call, before any argument is looked at, so the effect
		// restarts even when the argument fails to parse.
		EntityPlayerLocal.spawnInTime = Time.time;
		EntityPlayerLocal.bPlayingSpawnIn = true;
		if (_params.Count > 0)
		{
			int speed = 0;
			// A non-integer argument keeps the previous speed: 'player.spawnscreen 3' sets speed
			// 3, while 'player.spawnscreen x' leaves it unchanged.
			if (int.TryParse(_params[0], out speed))
			{
				EntityPlayerLocal.spawnInEffectSpeed = speed;
			}
		}
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Duration " + EntityPlayerLocal.spawnInEffectDuration.ToString() + " Speed " + EntityPlayerLocal.spawnInEffectSpeed.ToString());
	}
}
