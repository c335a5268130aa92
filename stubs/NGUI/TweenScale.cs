// Stands in for the NGUI library: TweenScale, which tweens the local scale of its object.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float _factor, bool _isFinished)
	{
		base.transform.localScale = this.from + (this.to - this.from) * _factor;
	}
}
