/*
 * What the UI and the stats need to know about a buff: its categories, the notification it shows
 * and the buffs it overrides (it only takes hold while one of them is active).
 */
using System.Collections.Generic;
using System.IO;

public class BuffDescriptor
{
	public EnumBuffCategoryFlags CategoryFlags;

	public string NotificationClass;

	public List<string> Overrides;

	public void Write(BinaryWriter _bw)
	{
		_bw.Write((uint)this.CategoryFlags);
		_bw.Write(this.NotificationClass ?? string.Empty);
		_bw.Write((ushort)((this.Overrides != null) ? this.Overrides.Count : 0));
		if (this.Overrides != null)
		{
			foreach (string id in this.Overrides)
			{
				_bw.Write(id);
			}
		}
	}

	public static BuffDescriptor Read(BinaryReader _br)
	{
		BuffDescriptor descriptor = new BuffDescriptor();
		descriptor.CategoryFlags = (EnumBuffCategoryFlags)_br.ReadUInt32();
		string notification = _br.ReadString();
		descriptor.NotificationClass = (notification.Length > 0) ? notification : null;
		int count = _br.ReadUInt16();
		if (count > 0)
		{
			descriptor.Overrides = new List<string>();
			for (int i = 0; i < count; i++)
			{
				descriptor.Overrides.Add(_br.ReadString());
			}
		}
		return descriptor;
	}
}
