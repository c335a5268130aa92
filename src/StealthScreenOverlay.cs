/*
 * Fades two screen overlays from the local player's stealth state: the hidden overlay while
 * crouching unseen and the sensed overlay while alert. Each frame it picks target values, ticks
 * both BlendTimers and writes their values as overlay intensity.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class StealthScreenOverlay : MonoBehaviour
{
	EntityPlayerLocal player;
	GameManager gm;

	BlendTimer sensedBlend = new BlendTimer(0f);
	BlendTimer hiddenBlend = new BlendTimer(0f);
	public ScreenOverlay m_hiddenOverlay;
	public ScreenOverlay m_sensedOverlay;

	public void Awake()
	{
		gm = FindObjectOfType<GameManager> ();
	}

	public void Update()
	{
		// The world may not exist yet, so the player lookup is retried every frame and nothing
		// else runs until it succeeds.
		if (player == null) 
		{
			if(gm.World != null)
				player = gm.World.GetLocalPlayer();
		}

		if (player == null)
			return;

		AIDirector.StealthState state = AIDirector.StealthState.None;
		// A player who is not crouching always counts as None, so the overlays only show while
		// crouching.
		if (player.IsCrouching)
		{
			state = player.StealthState;
			if(state == AIDirector.StealthState.None)
				state = AIDirector.StealthState.Hidden;
		}

		if(state == AIDirector.StealthState.None || state == AIDirector.StealthState.Attack)
		{
			// Checking Target first means BlendTo is called only when the target changes, not
			// every frame.
			if( hiddenBlend.Target != 0.0f )
				hiddenBlend.BlendTo(0f, 0.5f);
			if( sensedBlend.Target != 0.0f )
				sensedBlend.BlendTo(0f, 0.5f);
		}
		else if (state == AIDirector.StealthState.Hidden)
		{
			if( hiddenBlend.Target != 1.0f )
				hiddenBlend.BlendTo(1f, 0.5f);
			if( sensedBlend.Target != 0.0f )
				sensedBlend.BlendTo(0f, 0.5f);
		}
		else if(state == AIDirector.StealthState.Alert)
		{
			if( hiddenBlend.Target != 0.0f )
				hiddenBlend.BlendTo(0f, 0.5f);
			if( sensedBlend.Target != 1.0f )
				sensedBlend.BlendTo(1f, 0.5f);
		}

		hiddenBlend.Tick (Time.deltaTime);
		sensedBlend.Tick (Time.deltaTime);

		// Each overlay is disabled once its value reaches zero.
		m_hiddenOverlay.enabled = hiddenBlend.Value > 0f;
		m_hiddenOverlay.intensity = hiddenBlend.Value;

		m_sensedOverlay.enabled = sensedBlend.Value > 0f;
		m_sensedOverlay.intensity = sensedBlend.Value;

	}
}
