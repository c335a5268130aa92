/// <summary>
/// Keeps a single info window open: when one becomes visible, every other XUiC_InfoWindow under
/// XUi.Instance is hidden. When one is hidden, its overridable Deselect runs before the base
/// handler.
/// </summary>
public class XUiC_InfoWindow : XUiController
{
    public XUiC_InfoWindow()
    {
    }

    public virtual void Deselect()
    {
    }

    public override void OnVisibilityChanged(bool _isVisible)
    {
        XUiController[] infoWindows = XUi.Instance.GetChildrenByType<XUiC_InfoWindow>();
        if (_isVisible)
        {
            foreach (var window in infoWindows)
            {
                if (window == this)
                    continue;
                
                // Close other windows.
                window.ViewComponent.IsVisible = false;
            }
        }
        else
        {
            this.Deselect();
        }
        base.OnVisibilityChanged(_isVisible);
    }
}
