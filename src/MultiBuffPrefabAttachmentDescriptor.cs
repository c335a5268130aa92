/*
 * A prefab that a buff attaches to its entity: where, for how long (TTL 0 = while the buff lasts)
 * and in which camera views it shows.
 */
using System.IO;

public class MultiBuffPrefabAttachmentDescriptor
{
	public string PrefabName;

	public string TransformPath;

	public float TTL;

	public bool FirstPerson;

	public bool ThirdPerson;

	public MultiBuffPrefabAttachmentDescriptor(string _prefabName, string _transformPath, float _ttl, bool _firstPerson, bool _thirdPerson)
	{
		this.PrefabName = _prefabName;
		this.TransformPath = _transformPath;
		this.TTL = _ttl;
		this.FirstPerson = _firstPerson;
		this.ThirdPerson = _thirdPerson;
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(this.PrefabName);
		_bw.Write(this.TransformPath);
		_bw.Write(this.TTL);
		_bw.Write(this.FirstPerson);
		_bw.Write(this.ThirdPerson);
	}

	public static MultiBuffPrefabAttachmentDescriptor Read(BinaryReader _br)
	{
		return new MultiBuffPrefabAttachmentDescriptor(_br.ReadString(), _br.ReadString(), _br.ReadSingle(), _br.ReadBoolean(), _br.ReadBoolean());
	}
}
