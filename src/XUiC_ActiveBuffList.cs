/// <summary>
/// The player's active buffs on the character sheet, one name per row (children with id "buff");
/// setFirstEntry, raised when the sheet opens, starts the list again from the first buff.
/// </summary>
public class XUiC_ActiveBuffList : XUiController
{
	public bool setFirstEntry;

	private XUiController[] rows;

	private int first;

	public override void Init()
	{
		base.Init();
		rows = GetChildrenById("buff");
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (setFirstEntry)
		{
			first = 0;
			setFirstEntry = false;
		}
		System.Collections.Generic.List<Buff> buffs = XUiM_Player.GetPlayer().Stats.Buffs;
		for (int i = 0; i < rows.Length; i++)
		{
			int index = first + i;
			((XUiV_Label)rows[i].ViewComponent).Text = (index < buffs.Count) ? Localization.Get(buffs[index].Name) : string.Empty;
		}
	}
}
