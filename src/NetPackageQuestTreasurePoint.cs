/*
 * Resolves a treasure-quest location in two steps. The non-remote world computes a point for the
 * given player, distance and quest and sends it back to that player only. That player's side then
 * finalizes the treasure-chest objectives of the matching active quest.
 */
using System.IO;

public class NetPackageQuestTreasurePoint : NetPackage
{
	private int playerId;

	private float distance;

	private string questID;

	private Vector3i pos;

	public NetPackageQuestTreasurePoint()
	{
	}

	/// <summary>
	/// The request is built with the default position; the reply carries the computed one.
	/// </summary>
	public NetPackageQuestTreasurePoint(int _playerId, float _distance, string _questID, int posX = 0, int posY = -1, int posZ = 0)
	{
		this.playerId = _playerId;
		this.distance = _distance;
		this.questID = _questID;
		this.pos = new Vector3i(posX, posY, posZ);
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.QuestTreasurePoint;
	}

	public override void read(BinaryReader _br)
	{
		this.playerId = _br.ReadInt32();
		this.distance = _br.ReadSingle();
		this.questID = _br.ReadString();
		this.pos = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		_bw.Write(this.playerId);
		_bw.Write(this.distance);
		_bw.Write(this.questID);
		_bw.Write(this.pos.x);
		_bw.Write(this.pos.y);
		_bw.Write(this.pos.z);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		if (!_world.IsRemote())
		{
			// Up to five attempts; a point is accepted only when y is above zero, so y = 0 or -1
			// leads to another attempt, and after five failures no reply is sent.
			for (int i = 0; i < 5; i++)
			{
				Vector3i vector3i = ObjectiveTreasureChest.CalculateTreasurePoint(this.playerId, this.distance, this.questID);
				if (vector3i.y > 0)
				{
					SingletonMonoBehaviour<ConnectionManager>.Instance.SendPackage(new NetPackageQuestTreasurePoint(this.playerId, this.distance, this.questID, vector3i.x, vector3i.y, vector3i.z), new IPackageDestinationFilter[]
					{
						new PackageDestinationSingleEntityID(this.playerId)
					});
					return;
				}
			}
			return;
		}
		EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
		Quest quest = localPlayer.QuestJournal.FindActiveQuest(this.questID);
		if (quest != null)
		{
			for (int j = 0; j < quest.Objectives.Count; j++)
			{
				// Every ObjectiveTreasureChest in the quest receives the same point.
				if (quest.Objectives[j] is ObjectiveTreasureChest)
				{
					((ObjectiveTreasureChest)quest.Objectives[j]).FinalizePoint(this.pos.x, this.pos.y, this.pos.z);
				}
			}
		}
	}

	public override int GetLength()
	{
		return 8;
	}
}
