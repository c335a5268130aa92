// Stands in for the NGUI library: UITweener, which moves a value from its start to its end over duration seconds of game time, once, looped or back and forth.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public static UITweener current;

	public Style style;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private bool mStarted;
	private float mStartTime;
	private float mDuration;
	private float mAmountPerDelta = 1000f;
	private float mFactor;

	// The share of the tween covered per second; negative while playing in reverse.
	private float amountPerDelta
	{
		get
		{
			if (this.mDuration != this.duration)
			{
				this.mDuration = this.duration;
				this.mAmountPerDelta = Mathf.Abs((this.duration > 0f) ? (1f / this.duration) : 1000f) * ((this.mAmountPerDelta < 0f) ? -1f : 1f);
			}
			return this.mAmountPerDelta;
		}
	}

	protected void Start()
	{
		this.Update();
	}

	protected void Update()
	{
		// Game time is always used here; NGUI's tweener by default ignores the time scale and
		// reads real time.
		float time = Time.time;
		if (!this.mStarted)
		{
			this.mStarted = true;
			this.mStartTime = time + this.delay;
		}
		if (time < this.mStartTime)
		{
			return;
		}
		this.mFactor += this.amountPerDelta * Time.deltaTime;
		if (this.style == Style.Loop)
		{
			if (this.mFactor > 1f)
			{
				this.mFactor -= Mathf.Floor(this.mFactor);
			}
		}
		else if (this.style == Style.PingPong)
		{
			if (this.mFactor > 1f)
			{
				this.mFactor = 1f - (this.mFactor - Mathf.Floor(this.mFactor));
				this.mAmountPerDelta = -this.mAmountPerDelta;
			}
			else if (this.mFactor < 0f)
			{
				this.mFactor = -this.mFactor;
				this.mFactor -= Mathf.Floor(this.mFactor);
				this.mAmountPerDelta = -this.mAmountPerDelta;
			}
		}
		if (this.style == Style.Once && (this.duration == 0f || this.mFactor > 1f || this.mFactor < 0f))
		{
			this.mFactor = Mathf.Clamp01(this.mFactor);
			this.OnUpdate(this.mFactor, true);
			base.enabled = false;
			UITweener previous = current;
			current = this;
			EventDelegate.Execute(this.onFinished);
			current = previous;
		}
		else
		{
			// OnUpdate gets the raw factor; NGUI first shapes it by its method and animationCurve,
			// so easing here is always linear.
			this.OnUpdate(this.mFactor, false);
		}
	}

	public void Play(bool _forward)
	{
		this.mAmountPerDelta = Mathf.Abs(this.amountPerDelta);
		if (!_forward)
		{
			this.mAmountPerDelta = -this.mAmountPerDelta;
		}
		base.enabled = true;
		this.Update();
	}

	public void ResetToBeginning()
	{
		this.mStarted = false;
		this.mFactor = (this.amountPerDelta < 0f) ? 1f : 0f;
		this.OnUpdate(this.mFactor, false);
	}

	protected abstract void OnUpdate(float _factor, bool _isFinished);
}
