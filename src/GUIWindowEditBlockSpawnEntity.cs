/*
 * Lets the user pick which spawn class a spawn-entity block uses and stores the choice in the
 * block's meta byte. SetBlockValue must run before the window is drawn, because it records the
 * position and value and builds the list that OnGUI draws. OnGUI's apply button writes the
 * selected list index into meta, sends the updated block through SetBlockRPC and closes the
 * window.
 */
using UnityEngine;

public class GUIWindowEditBlockSpawnEntity : GUIWindow
{
	private GUICompList spawnClassList;
	private int reserved1;
	private int reserved2;
	private int reserved3;
	private string selectedSpawnClass;
	private Vector3i blockPos;
	private BlockValue blockValue;
	public static string ID = typeof(GUIWindowEditBlockSpawnEntity).Name;

	public GUIWindowEditBlockSpawnEntity(GameManager _gm) : base(ID, 580, 280, true)
	{
	}

	public void SetBlockValue(Vector3i _blockPos, BlockValue _bv)
	{
		this.blockPos = _blockPos;
		this.blockValue = _bv;
		// The list is rebuilt on every call, so entries from a previous block do not carry over.
		this.spawnClassList = new GUICompList(new Rect(0f, 0f, 350f, 200f));
		BlockSpawnEntity blockSpawnEntity = Block.list[_bv.type] as BlockSpawnEntity;
		if (blockSpawnEntity == null)
		{
			return;
		}
		string[] spawnClasses = blockSpawnEntity.spawnClasses;
		// Lines are added in array order, so a list index equals the matching index in
		// spawnClasses.
		for (int i = 0; i < spawnClasses.Length; i++)
		{
			string entry = spawnClasses[i];
			this.spawnClassList.AddLine(entry);
		}
		// meta is used directly as an index into spawnClasses, e.g. meta 2 selects the third
		// class.
		this.selectedSpawnClass = blockSpawnEntity.spawnClasses[_bv.meta];
		bool found = this.spawnClassList.SelectEntry(this.selectedSpawnClass);
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		GUILayout.Space(20f);
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(20f);
		GUILayout.Label(EncodedStrings.Get(274770), new GUILayoutOption[]
		{
			GUILayout.Width(180f)
		});
		GUILayout.Space(5f);
		this.spawnClassList.OnGUILayout();
		this.selectedSpawnClass = this.spawnClassList.SelectedEntry;
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(20f);
		if (GUILayoutButton(EncodedStrings.Get(274817), new GUILayoutOption[0]))
		{
			// The list index becomes meta, the reverse of the lookup in SetBlockValue; the byte
			// cast keeps only the low 8 bits.
			this.blockValue.meta = (byte)this.spawnClassList.SelectedItemIndex;
			GameManager.Instance.World.SetBlockRPC(0, this.blockPos, this.blockValue);
			this.windowManager.Close(this);
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.EndVertical();
	}
}
