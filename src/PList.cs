/*
 * A list that writes and reads itself with a save version; subclasses set writeElement and
 * readElement for one element.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class PList<T> : List<T>
{
	protected Action<BinaryWriter, T> writeElement;

	protected Func<BinaryReader, uint, T> readElement;

	private uint saveVersion;

	public PList(uint _saveVersion)
	{
		this.saveVersion = _saveVersion;
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(this.saveVersion);
		_bw.Write(this.Count);
		for (int i = 0; i < this.Count; i++)
		{
			this.writeElement(_bw, this[i]);
		}
	}

	public void Read(BinaryReader _br)
	{
		this.Clear();
		uint version = _br.ReadUInt32();
		int count = _br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			this.Add(this.readElement(_br, version));
		}
	}
}
