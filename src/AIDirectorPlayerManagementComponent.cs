using UnityEngine;

/// <summary>
/// Keeps the stealth state of every player. The other components raise it during a tick; after
/// the tick a changed state is told to the player (its client, or the local player directly) and
/// the state starts over as hidden.
/// </summary>
public class AIDirectorPlayerManagementComponent : AIDirectorComponent
{
	public DictionaryList<int, AIDirectorPlayerState> trackedPlayers = new DictionaryList<int, AIDirectorPlayerState>();

	public void AddPlayer(EntityPlayer _player)
	{
		if (!trackedPlayers.dict.ContainsKey(_player.entityId))
		{
			trackedPlayers.Add(_player.entityId, new AIDirectorPlayerState(_player));
		}
	}

	public void RemovePlayer(EntityPlayer _player)
	{
		trackedPlayers.Remove(_player.entityId);
	}

	/// <summary>
	/// Raises every player within _range of _pos (but _exceptEntityId) to at least _state.
	/// </summary>
	public void SetStealthStateForPlayersInRange(Vector3 _pos, double _range, AIDirector.StealthState _state, int _exceptEntityId)
	{
		for (int i = 0; i < trackedPlayers.list.Count; i++)
		{
			AIDirectorPlayerState state = trackedPlayers.list[i];
			if (state.Player.entityId != _exceptEntityId && state.StealthState < _state && (state.Player.GetPosition() - _pos).sqrMagnitude <= _range * _range)
			{
				state.StealthState = _state;
			}
		}
	}

	public override void PostTick()
	{
		for (int i = 0; i < trackedPlayers.list.Count; i++)
		{
			AIDirectorPlayerState state = trackedPlayers.list[i];
			if (state.StealthState != state.SentState || state.StealthReason != state.SentReason)
			{
				state.SentState = state.StealthState;
				state.SentReason = state.StealthReason;
				EntityPlayerLocal local = state.Player as EntityPlayerLocal;
				if (local != null)
				{
					local.StealthState = state.StealthState;
					local.StealthReason = state.StealthReason;
				}
				else
				{
					ClientInfo client = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForEntityId(state.Player.entityId);
					if (client != null)
					{
						client.SendPackage(new NetPackagePlayerStealthState(state.StealthState, state.StealthReason));
					}
				}
			}
			state.StealthState = AIDirector.StealthState.Hidden;
			state.StealthReason = AIDirector.StealthReason.None;
		}
	}
}
