/*
 * Resolves a goto-quest target in two steps. A request reaches the non-remote world, which looks
 * up the point of interest closest to the player that matches the filter and sends the result back
 * to that player only. The player's side then finalizes the goto objectives of the matching active
 * quest.
 */
using System.IO;
using UnityEngine;

public class NetPackageQuestGotoPoint : NetPackage
{
	private int playerId;

	private string questID;

	private string filter;

	/// <summary>
	/// x holds world x and y holds world z; both travel as Int32, so fractions are cut, e.g. 12.7
	/// is sent as 12.
	/// </summary>
	private Vector2 pos;

	private float offset;

	public NetPackageQuestGotoPoint()
	{
	}

	/// <summary>
	/// The request uses the defaults; the reply carries the position and offset found by the
	/// lookup.
	/// </summary>
	public NetPackageQuestGotoPoint(int _playerId, string _filter, string _questID, int posX = 0, int posZ = -1, float offset = -1f)
	{
		this.playerId = _playerId;
		this.questID = _questID;
		this.filter = _filter;
		this.pos = new Vector2((float)posX, (float)posZ);
		this.offset = offset;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.QuestGotoPoint;
	}

	public override void read(BinaryReader _br)
	{
		this.playerId = _br.ReadInt32();
		this.questID = _br.ReadString();
		this.filter = _br.ReadString();
		this.pos = new Vector2((float)_br.ReadInt32(), (float)_br.ReadInt32());
		this.offset = _br.ReadSingle();
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		_bw.Write(this.playerId);
		_bw.Write(this.questID);
		_bw.Write(this.filter);
		_bw.Write((int)this.pos.x);
		_bw.Write((int)this.pos.y);
		_bw.Write(this.offset);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		if (!_world.IsRemote())
		{
			Vector2 poiPos = Vector2.zero;
			// Tries up to five lookups and stops at the first result whose x and y both differ
			// from 0.1; nothing is sent if all five fail or the player id is unknown.
			for (int i = 0; i < 5; i++)
			{
				EntityPlayer entityPlayer;
				if (!GameManager.Instance.World.Players.dict.TryGetValue(this.playerId, out entityPlayer))
				{
					return;
				}
				float posOnly;
				// posOnly receives an extra value from the lookup, which becomes the offset of the
				// reply.
				poiPos = GameManager.Instance.World.ChunkClusters[0].ChunkProvider.GetDynamicPrefabDecorator().GetClosestPOIToWorldPos(out posOnly, new Vector2(entityPlayer.position.x, entityPlayer.position.z), this.filter, -1);
				if (poiPos.x != 0.1f && poiPos.y != 0.1f)
				{
					SingletonMonoBehaviour<ConnectionManager>.Instance.SendPackage(new NetPackageQuestGotoPoint(this.playerId, this.filter, this.questID, (int)poiPos.x, (int)poiPos.y, posOnly), new IPackageDestinationFilter[]
					{
						new PackageDestinationSingleEntityID(this.playerId)
					});
					return;
				}
			}
			return;
		}
		// On the remote side nothing happens if the quest id is not among the local player's
		// active quests.
		EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
		Quest quest = localPlayer.QuestJournal.FindActiveQuest(this.questID);
		if (quest != null)
		{
			for (int j = 0; j < quest.Objectives.Count; j++)
			{
				// Every ObjectiveGoto in the quest is finalized, using the local player's current
				// height.
				if (quest.Objectives[j] is ObjectiveGoto)
				{
					((ObjectiveGoto)quest.Objectives[j]).FinalizePoint(this.offset, (int)this.pos.x, (int)localPlayer.position.y, (int)this.pos.y);
				}
			}
		}
	}

	public override int GetLength()
	{
		return 8;
	}
}
