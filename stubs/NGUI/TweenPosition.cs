// Stands in for the NGUI library: TweenPosition, which tweens the local position of its object.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float _factor, bool _isFinished)
	{
		base.transform.localPosition = this.from + (this.to - this.from) * _factor;
	}
}
