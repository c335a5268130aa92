// Stands in for the NGUI library: TweenColor, which tweens the colour of the widget on its object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float _factor, bool _isFinished)
	{
		UIWidget widget = base.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = this.from + (this.to - this.from) * _factor;
		}
	}
}
