/*
 * Carries an AI stealth state and its reason as two bytes and stores them on the receiver's local
 * player.
 */
using System.IO;

public class NetPackagePlayerStealthState : NetPackage
{
	private AIDirector.StealthState state;

	private AIDirector.StealthReason reason;

	public NetPackagePlayerStealthState()
	{
	}

	public NetPackagePlayerStealthState(AIDirector.StealthState state, AIDirector.StealthReason reason)
	{
		this.state = state;
		this.reason = reason;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.PlayerStealthState;
	}

	public override void read(BinaryReader _reader)
	{
		// Both enums travel as single bytes, so only values 0 to 255 round-trip.
		int stateValue = _reader.ReadByte();
		int reasonValue = _reader.ReadByte();
		this.state = (AIDirector.StealthState)stateValue;
		this.reason = (AIDirector.StealthReason)reasonValue;
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write((byte)this.state);
		_writer.Write((byte)this.reason);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		// The message holds no entity id, so it applies to the receiving world's local player and
		// is ignored when there is none.
		EntityPlayerLocal localPlayer = _world.GetLocalPlayer();
		if (localPlayer == null)
		{
			return;
		}
		localPlayer.StealthState = this.state;
		localPlayer.StealthReason = this.reason;
	}

	public override int GetLength()
	{
		return 5;
	}
}
