/// <summary>
/// Edits the text of the sign held in the static SignTileEntity, which must be set before the
/// window opens. Every change in the text box is written straight through SignText to the sign.
/// Closing marks the sign modified, clears its user-accessing flag and asks the server to unlock it
/// by chunk cluster index, world position and entity id.
/// </summary>
public class XUiC_SignWindow : XUiController
{
	public static TileEntitySign SignTileEntity;

	private XUiC_TextInput textInput;

	private string signText = string.Empty;

	public string SignText
	{
		get
		{
			return signText;
		}
		set
		{
			signText = value;
			if (SignTileEntity != null)
			{
				SignTileEntity.SetText(signText, true);
			}
		}
	}

	public override void Init()
	{
		base.Init();
		GetChildById("btnClose").ViewComponent.Controller.OnPress += HandleCloseButtonPressed;
		textInput = GetChildByType<XUiC_TextInput>();
		textInput.OnChangeHandler += HandleInputChanged;
	}

	private void HandleInputChanged(XUiController _sender, string _text)
	{
		SignText = _text;
	}

	private void HandleCloseButtonPressed(XUiController _sender, OnPressEventArgs _e)
	{
		GameManager.Instance.windowManager.Close(base.WindowGroup.ID);
	}

	public override void OnOpen()
	{
		base.OnOpen();
		SignText = SignTileEntity.GetText();
		// The handler is detached while the box is filled, so loading the current text is not
		// written back to the sign as an edit.
		textInput.OnChangeHandler -= HandleInputChanged;
		textInput.Text = SignText;
		textInput.OnChangeHandler += HandleInputChanged;
		textInput.SetSelected();
		XUiM_Player.GetPlayer().PlayOneShot("open_sign");
	}

	public override void OnClose()
	{
		SignTileEntity.SetModified();
		SignTileEntity.SetUserAccessing(_bUserAccessing: false);
		GameManager.Instance.TEUnlockServer(SignTileEntity.GetChunk().ClrIdx, SignTileEntity.ToWorldPos(), SignTileEntity.entityId);
		base.OnClose();
		XUiM_Player.GetPlayer().PlayOneShot("close_sign");
	}
}
