// Stands in for the NGUI library: TweenAlpha, which tweens the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float _factor, bool _isFinished)
	{
		UIRect rect = base.GetComponent<UIRect>();
		if (rect == null)
		{
			rect = base.GetComponentInChildren<UIRect>();
		}
		if (rect != null)
		{
			rect.alpha = this.from + (this.to - this.from) * _factor;
		}
	}
}
