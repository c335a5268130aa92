// Stands in for the NGUI library: UISlider, a progress bar the user can drag.
public class UISlider : UIProgressBar
{
}
