/*
 * Console command that resolves the sender's own player and turns each supported argument count
 * into a setpos command line, which SdtdConsole.ExecuteSync runs with the sender's remote client
 * info. One argument sends the sender to that target, and two are forwarded unchanged as player
 * and destination. Three are taken as coordinates for the sender, and four add integer offsets to
 * a chosen player's current position. Exceptions anywhere are caught and logged instead of being
 * shown to the sender.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdTeleport : ConsoleCmdAbstract
{
	public override string GetDescription()
	{
		return "Teleports someone or yourself to given coordinates.";
	}

	public override string GetHelp()
	{
		return "Usage:\n   1. tele <target>\n   2. tele <target> <xPos>, <yPos> <zPos>\n   3. tele <target> <x> <y> <z>\n   4. tele <player> <target>\n1. teleports ingame user to target user\n2. teleports user to position\n3. teleports user to a relative position to itself\n4. teleports a to b with <target> \"-x=0\" value as parameter.";
	}

	public override string[] GetCommands()
	{
		return new string[]
		{
			"tele",
			"tp"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		try
		{
			// A remote sender without client info has no entity id to look up, so the command
			// stops here.
			if (!_senderInfo.IsLocalGame && _senderInfo.RemoteClientInfo == null)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Unable to find sender Player ");
			}
			else
			{
				EntityPlayer entityPlayer;
				if (_senderInfo.IsLocalGame)
				{
					// A local session uses the primary player, while remote senders are looked up
					// by entity id; a missing id throws into the catch below.
					entityPlayer = GameManager.Instance.World.GetPrimaryPlayer();
				}
				else
				{
					entityPlayer = GameManager.Instance.World.Players.dict[_senderInfo.RemoteClientInfo.entityId];
				}
				switch (_params.Count)
				{
				case 1:
					// The sender's entity id becomes setpos's first argument, so 'tele 42' runs
					// 'setpos <ownId> 42'.
					SingletonMonoBehaviour<SdtdConsole>.Instance.ExecuteSync("setpos " + entityPlayer.entityId + " " + _params[0], _senderInfo.RemoteClientInfo);
					return;
				case 2:
					// Both arguments are forwarded unchanged, so the first names the player to
					// move and the second names the destination.
					SingletonMonoBehaviour<SdtdConsole>.Instance.ExecuteSync(string.Concat(new object[]
					{
						"setpos ",
						_params[0],
						" ",
						_params[1]
					}), _senderInfo.RemoteClientInfo);
					return;
				case 3:
					// All three arguments are joined as coordinates after the sender's id, so
					// 'tele 10 64 -5' becomes 'setpos <ownId> 10 64 -5'.
					SingletonMonoBehaviour<SdtdConsole>.Instance.ExecuteSync("setpos " + entityPlayer.entityId + " " + string.Join(" ", _params.ToArray()), _senderInfo.RemoteClientInfo);
					return;
				case 4:
				{
					int x;
					if (!int.TryParse(_params[1], out x))
					{
						SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid parameter (x). Aborted.");
					}
					else
					{
						int y;
						if (!int.TryParse(_params[2], out y))
						{
							SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid parameter (y). Aborted.");
						}
						else
						{
							int z;
							if (!int.TryParse(_params[3], out z))
							{
								SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid parameter (z). Aborted.");
							}
							else
							{
								// The first argument picks whose position the offsets are added
								// to, and the sender is used when it matches no connected client.
								ClientInfo targetInfo = ConsoleHelper.ParseParamIdOrName(_params[0], true, false);
								EntityPlayer target = targetInfo != null ? GameManager.Instance.World.Players.dict[targetInfo.entityId] : entityPlayer;
								// Offsets are added to the truncated position: a target at (100.7,
								// 63.2, -20.5) with offsets 5 0 -3 gives (105, 63, -23), because
								// the int cast truncates toward zero.
								x += (int)target.position.x;
								y += (int)target.position.y;
								z += (int)target.position.z;
								SingletonMonoBehaviour<SdtdConsole>.Instance.ExecuteSync(string.Concat(new object[]
								{
									"setpos ",
									_params[0],
									" ",
									x,
									" ",
									y,
									" ",
									z
								}), _senderInfo.RemoteClientInfo);
							}
						}
					}
					return;
				}
				default:
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments, expected 1, 2, 3 or 4, found " + _params.Count + ".");
					break;
				}
			}
		}
		catch (Exception ex)
		{
			Log.Out("Error in ConsoleCmdTele.Execute: " + ex);
		}
	}
}
