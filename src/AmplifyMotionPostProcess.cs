/*
 * Sends each rendered image of this camera to the effect's PostProcess, using the default effect
 * instance taken on enable; without an instance, OnRenderImage does nothing.
 */
using UnityEngine;

/// <summary>
/// Post process component.
/// </summary>
[AddComponentMenu( "" )]
[RequireComponent( typeof( Camera ) )]
public sealed class AmplifyMotionPostProcess : MonoBehaviour
{
	private AmplifyMotionEffectBase m_motionBlur;

	void OnEnable()
	{
		if ( m_motionBlur == null )
			m_motionBlur = AmplifyMotionEffectBase.DefaultInstance;
	}

	void OnRenderImage( RenderTexture source, RenderTexture destination )
	{
		if ( m_motionBlur != null )
			m_motionBlur.PostProcess( source, destination );
	}
}
