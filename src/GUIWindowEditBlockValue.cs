/*
 * Edits the decal settings of one block. SetBlock reads the block's current value from the world
 * and remembers the clicked face. OnGUI edits that value through a toggle and a text field. The
 * apply button sets the decal face, sends the whole value back to the world with SetBlockRPC and
 * closes the window.
 */
using UnityEngine;

public class GUIWindowEditBlockValue : GUIWindow
{
	private Vector3i blockPos;

	private BlockValue blockValue;

	private BlockFace blockFace;

	private GameManager gameManager;

	public static string ID = typeof(GUIWindowEditBlockValue).Name;

	public GUIWindowEditBlockValue(GameManager _gm) : base(ID, 220, 140, true)
	{
		this.gameManager = _gm;
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		GUILayout.Space(20f);
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(20f);
		this.blockValue.hasdecal = GUILayout.Toggle(this.blockValue.hasdecal, EncodedStrings.Get(274822), new GUILayoutOption[]
		{
			GUILayout.Width(80f)
		});
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(20f);
		GUILayout.Label(EncodedStrings.Get(274841), new GUILayoutOption[]
		{
			GUILayout.Width(80f)
		});
		int decalTex;
		// Text that does not parse as an int leaves decaltex unchanged; a parsed value is cast to
		// byte, so 300 becomes 44.
		if (int.TryParse(GUILayout.TextField(this.blockValue.decaltex.ToString(), new GUILayoutOption[]
		{
			GUILayout.Width(40f)
		}), out decalTex))
		{
			this.blockValue.decaltex = (byte)decalTex;
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(20f);
		if (GUILayoutButton(EncodedStrings.Get(274817), new GUILayoutOption[0]))
		{
			// With a decal, the face recorded in SetBlock is used; without one, the face is reset
			// to Top.
			if (this.blockValue.hasdecal)
			{
				this.blockValue.decalface = this.blockFace;
			}
			else
			{
				this.blockValue.decalface = BlockFace.Top;
			}
			this.gameManager.World.SetBlockRPC(this.blockPos, this.blockValue);
			this.windowManager.Close(this);
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.EndVertical();
	}

	public void SetBlock(Vector3i _blockPos, BlockFace _blockFace)
	{
		this.blockFace = _blockFace;
		this.blockPos = _blockPos;
		// The world is not updated until the apply button calls SetBlockRPC.
		this.blockValue = this.gameManager.World.GetBlock(_blockPos);
	}
}
