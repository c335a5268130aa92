/*
 * Runs a single tooltip window near the mouse. Init stores the instance in the static Current and
 * gives the panel sorting order 1 so it draws above others. Setting ToolTip resizes the label and
 * backgrounds and moves the window 36 units below the cursor. Update shows or hides the window
 * every frame by panel alpha, depending on whether the text is empty.
 */
using UnityEngine;

public class XUiC_ToolTip : XUiController
{
    public static XUiC_ToolTip Current;
    public XUiV_Label label;
    private XUiV_Sprite ttBackground;
    private XUiV_Sprite ttBackgroundCursorBlock;
    private string m_ttText = string.Empty;
    private int ttPosX; private int ttPosY;

    private bool isToolTipping = false;

    public string ToolTip
    {
        get
        {
            return m_ttText;
        }
        set
        {
            // Setting the same text again is skipped, so the tooltip keeps the position it had
            // when the text first changed.
            if(m_ttText != value)
            {
                m_ttText = value;
                if (label != null)
                {
                    if (label.Label != null)
                    {
                        // ResizeFreely makes the label's width and height follow its text, and
                        // those sizes are read just below.
                        label.Label.overflowMethod = UILabel.Overflow.ResizeFreely;
                        label.Text = m_ttText;
                        label.Label.text = m_ttText;
                        if (value != string.Empty)
                        {
                            // The cursor block is the label plus 6 and the background is 6
                            // smaller, so a 100x20 label gives a 106x26 block and a 100x20
                            // background.
                            ttBackgroundCursorBlock.Size = new Vector2i(label.Label.width + 6, label.Label.height + 6);
                            ttBackground.Size = new Vector2i(ttBackgroundCursorBlock.Size.x - 6, ttBackgroundCursorBlock.Size.y - 6);
                            label.ForcePositionUpdate = true;
                            ViewComponent.Position = XUi.GetMouseXUIPosition() + new Vector2i(0, -36);
                        }
                    }
                }
            }
        }
    }

    public Vector2i ToolTipPosition
    {
        get
        {
            return this.ViewComponent.Position;
        }
        set
        {
            this.ViewComponent.Position = value;
        }
    }

    public override void Init()
    {
        base.Init();
        Current = this;
        ((XUiV_Window)ViewComponent).Panel.sortingOrder = 1;
        label = (XUiV_Label)GetChildById("lblToolTip").ViewComponent;
        ttBackground = (XUiV_Sprite)GetChildById("ttBackground").ViewComponent;
        ttBackgroundCursorBlock = (XUiV_Sprite)GetChildById("ttBackgroundCursorBlock").ViewComponent;
        m_ttText = string.Empty;
    }

    public override void Update(float _dt)
    {
        // Every frame overrides the setter's sizes with wider padding, so a 100x20 label gives a
        // 118x32 block and a 112x26 background. When the text is empty, the window hides through
        // alpha rather than being deactivated.
        if (ToolTip != string.Empty)
        {
            ((XUiV_Window)ViewComponent).Panel.alpha = 1f;
            ttBackground.IsVisible = true;
            ttBackgroundCursorBlock.IsVisible = true;
            ttBackgroundCursorBlock.Size = new Vector2i(label.Label.width + 18, label.Label.height + 12);
            ttBackground.Size = new Vector2i(ttBackgroundCursorBlock.Size.x - 6, ttBackgroundCursorBlock.Size.y - 6);
        }
        else
        {
            ((XUiV_Window)ViewComponent).Panel.alpha = 0f;
            ttBackground.IsVisible = false;
            ttBackgroundCursorBlock.IsVisible = false;
        }
        base.Update(_dt);
    }
}
