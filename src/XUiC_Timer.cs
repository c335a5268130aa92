/// <summary>
/// Shows a countdown as a label and a fill sprite, both looked up by id in Init. The caller passes
/// the remaining time and a fill fraction to UpdateTimer, and the time is written with a fixed
/// format string. Closing resets the fill to 1 and the label to a placeholder.
/// </summary>
public class XUiC_Timer : XUiController
{
    private XUiV_Sprite timerSprite;
    private XUiV_Label timerLabel;

	public override void Init()
	{
		base.Init();
        this.timerSprite = base.GetChildById("timerSprite").ViewComponent as XUiV_Sprite;
        this.timerLabel = base.GetChildById("timerLabel").ViewComponent as XUiV_Label;
	}

	public override void OnOpen()
	{
		base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();
        timerLabel.Text = "...";
        timerSprite.Fill = 1f;
    }

    public void UpdateTimer(float _timeLeft, float _fillAmount)
    {
        timerLabel.Text = _timeLeft.ToString("0");
        this.timerSprite.Fill = _fillAmount;
    }

}
