/*
 * A sign with a line of text.
 */
using System.IO;

/// <summary>
/// Holds a sign's single text string, saved after the base tile entity's data; SetText marks the
/// entity modified only when _bSetModified is set.
/// </summary>
public class TileEntitySign : TileEntity
{
	private string text = string.Empty;

	public TileEntitySign(Chunk _chunk) : base(_chunk)
	{
	}

	public string GetText()
	{
		return this.text;
	}

	public void SetText(string _text, bool _bSetModified)
	{
		this.text = _text;
		if (_bSetModified)
		{
			this.SetModified();
		}
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		this.text = _br.ReadString();
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		_bw.Write(this.text);
	}
}
