/*
 * Jitters the attached transform's local pose in a short, decaying burst. Each Shake method
 * records the current local pose as the rest pose, sets a starting intensity and a decay rate, and
 * raises the shaking flag. LateUpdate then randomizes the pose around the rest pose until the
 * intensity runs out, and restores it at the end.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	private Vector3 shake_StartPos = Vector3.zero;
	private Quaternion shake_StartRot = Quaternion.identity;
	private bool shaking;
	/// <summary>
	/// The decay rate is subtracted from the intensity each second, so a burst lasts intensity
	/// divided by rate: for Shake, 0.012 / 0.06 = 0.2 s.
	/// </summary>
	private float shootShakeDecreaseFactor;
	private float shootShakeIntensity;

	protected void LateUpdate()
	{
		if (GameManager.Instance == null)
		{
			return;
		}
		// While the game is paused the pose holds and the intensity does not decay, so the burst
		// carries on after the pause.
		if (GameManager.Instance.IsPaused())
		{
			return;
		}
		if (this.shaking)
		{
			Vector3 vector = UnityEngine.Random.insideUnitSphere * this.shootShakeIntensity;
			// The z offset is zero, so the camera only jitters sideways and up or down, by at most
			// the intensity.
			base.transform.localPosition = this.shake_StartPos + new Vector3(vector.x, vector.y, 0f);
			// Each quaternion component moves by a random amount up to a fifth of the intensity,
			// e.g. ±0.0024 for Shake.
			base.transform.localRotation = new Quaternion(this.shake_StartRot.x + UnityEngine.Random.Range(-this.shootShakeIntensity, this.shootShakeIntensity) * 0.2f, this.shake_StartRot.y + UnityEngine.Random.Range(-this.shootShakeIntensity, this.shootShakeIntensity) * 0.2f, this.shake_StartRot.z + UnityEngine.Random.Range(-this.shootShakeIntensity, this.shootShakeIntensity) * 0.2f, this.shake_StartRot.w + UnityEngine.Random.Range(-this.shootShakeIntensity, this.shootShakeIntensity) * 0.2f);
			this.shootShakeIntensity -= this.shootShakeDecreaseFactor * Time.deltaTime;
		}
		// Once the intensity reaches zero or below, the rest pose is restored exactly and the flag
		// clears.
		if (this.shaking && this.shootShakeIntensity <= 0f)
		{
			base.transform.localPosition = this.shake_StartPos;
			base.transform.localRotation = this.shake_StartRot;
			this.shaking = false;
			this.shootShakeIntensity = 0f;
		}
	}

	public void ShakeTiny()
	{
		// A burst that is already running is neither restarted nor strengthened; the new request
		// is dropped.
		if (this.shaking)
		{
			return;
		}
		// The rest pose is taken now, so the burst ends where the camera sat when it began.
		this.shake_StartPos = base.transform.localPosition;
		this.shake_StartRot = base.transform.localRotation;
		this.shaking = true;
		this.shootShakeIntensity = 0.001501f;
		this.shootShakeDecreaseFactor = 0.045f;
	}


	public void Shake()
	{
		if (this.shaking)
		{
			return;
		}
		this.shake_StartPos = base.transform.localPosition;
		this.shake_StartRot = base.transform.localRotation;
		this.shaking = true;
		this.shootShakeIntensity = 0.012f;
		this.shootShakeDecreaseFactor = 0.06f;
	}

	public void ShakeBig()
	{
		if (this.shaking)
		{
			return;
		}
		this.shake_StartPos = base.transform.localPosition;
		this.shake_StartRot = base.transform.localRotation;
		this.shaking = true;
		this.shootShakeIntensity = 0.04f;
		this.shootShakeDecreaseFactor = 0.12f;
	}

	public void ShakeVeryBig()
	{
		if (this.shaking)
		{
			return;
		}
		this.shake_StartPos = base.transform.localPosition;
		this.shake_StartRot = base.transform.localRotation;
		this.shaking = true;
		this.shootShakeIntensity = 0.06f;
		this.shootShakeDecreaseFactor = 0.15f;
	}

    public void HordeShake()
    {
        if (this.shaking)
        {
            return;
        }
        this.shake_StartPos = base.transform.localPosition;
        this.shake_StartRot = base.transform.localRotation;
        this.shaking = true;
        this.shootShakeIntensity = 0.012f;
        // The slow decay keeps this burst going much longer: 0.012 / 0.01 = 1.2 s, against 0.2 s
        // for Shake.
        this.shootShakeDecreaseFactor = 0.01f;
    }

    public void HordeShakeBig()
    {
        if (this.shaking)
        {
            return;
        }
        this.shake_StartPos = base.transform.localPosition;
        this.shake_StartRot = base.transform.localRotation;
        this.shaking = true;
        this.shootShakeIntensity = 0.04f;
        this.shootShakeDecreaseFactor = 0.03f;
    }

    public void HordeShakeVeryBig()
    {
        if (this.shaking)
        {
            return;
        }
        this.shake_StartPos = base.transform.localPosition;
        this.shake_StartRot = base.transform.localRotation;
        this.shaking = true;
        this.shootShakeIntensity = 0.06f;
        this.shootShakeDecreaseFactor = 0.035f;
    }
}
