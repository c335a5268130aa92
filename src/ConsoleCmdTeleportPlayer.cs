/*
 * Console command, invoked by name as setpos, that moves one player either to integer coordinates
 * or next to another player. It resolves the first argument to a connected client or, on a
 * non-dedicated instance, to the local player. It then computes a destination vector and wraps it
 * in a NetPackageTeleportPlayer. The package is sent to the resolved client, or processed directly
 * on this world when the player being moved is the local one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdTeleportPlayer : ConsoleCmdAbstract
{
	public override string GetDescription()
	{
		return "Teleports the given player.";
	}

	public override string GetHelp()
	{
		return "Usage:\n  1. tp <player> <x> <y> <z>\n  2. tp <player> <player2>\n1. Teleport player to a specific location.\n2. Teleport a player to another player.";
	}

	public override string[] GetCommands()
	{
		return new string[]
		{
			"setpos",
			"tokill"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		try
		{
			// Only two or four arguments pass this check: a player plus a target player, or a
			// player plus x, y and z.
			if (_params.Count != 2)
			{
				if (_params.Count != 4)
				{
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments, expected 2 or 4, found " + _params.Count + ".");
					return;
				}
			}
			ClientInfo clientInfo = ConsoleHelper.ParseParamIdOrName(_params[0], true, false);
			EntityPlayer entityPlayer = null;
			Vector3 vector;
			vector = default(Vector3);
			if (clientInfo == null)
			{
				// When no client matches, the local player is accepted only on a non-dedicated
				// instance and only when the argument names that player.
				if (GameManager.IsDedicatedServer || !ConsoleHelper.ParamIsLocalPlayer(_params[0], true, false))
				{
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Player not found.");
					return;
				}
				entityPlayer = GameManager.Instance.World.GetLocalPlayer();
			}
			else
			{
				entityPlayer = GameManager.Instance.World.Players.dict[clientInfo.entityId];
			}
			if (_params.Count == 4)
			{
				int x;
				if (!int.TryParse(_params[1], out x))
				{
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid parameter (x). Aborted.");
					return;
				}
				int y;
				if (!int.TryParse(_params[2], out y))
				{
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid parameter (y). Aborted.");
					return;
				}
				int z;
				if (!int.TryParse(_params[3], out z))
				{
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid parameter (z). Aborted.");
					return;
				}
				vector.x = (float)x;
				vector.y = (float)y;
				vector.z = (float)z;
			}
			else if (_params.Count == 2)
			{
				ClientInfo clientInfo2 = ConsoleHelper.ParseParamIdOrName(_params[1], true, false);
				EntityPlayer entityPlayer2 = null;
				if (clientInfo2 == null)
				{
					if (GameManager.IsDedicatedServer || !ConsoleHelper.ParamIsLocalPlayer(_params[1], true, false))
					{
						SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Player not found.");
						return;
					}
					entityPlayer2 = GameManager.Instance.World.GetLocalPlayer();
				}
				else
				{
					entityPlayer2 = GameManager.Instance.World.Players.dict[clientInfo2.entityId];
				}
				// The destination is the other player's position moved up and forward by one unit,
				// so (10, 60, 20) becomes (10, 61, 21).
				vector = entityPlayer2.GetPosition();
				vector.y += 1f;
				vector.z += 1f;
			}
			NetPackageTeleportPlayer netPackageTeleportPlayer = new NetPackageTeleportPlayer(vector);
			// A null client here means the local player was chosen, so the package is applied to
			// this world directly instead of being sent over the network.
			if (clientInfo == null)
			{
				netPackageTeleportPlayer.ProcessPackage(GameManager.Instance.World, GameManager.Instance);
			}
			else
			{
				clientInfo.SendPackage(netPackageTeleportPlayer);
			}
		}
		catch (Exception ex)
		{
			Log.Out("Error in ConsoleCmdTeleportPlayer.Execute: " + ex);
		}
	}
}
