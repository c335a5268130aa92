/*
 * Keeps this camera's current, previous and inverse view-projection matrices and the set of motion
 * objects registered with it, and drives their per-frame work. Objects enter and leave a hash set
 * through AddObject and RemoveObject, and a dirty flag makes the array copy be rebuilt lazily
 * before any loop over it. FixedUpdate steps the objects flagged FixedStep, and UpdateTransforms,
 * at most once per frame number, recomputes the matrices and steps the rest. SetRenderState sends
 * depth parameters to shaders and has each object on a layer this camera renders draw its data;
 * OnPostRender does this into the owner's overlay target for overlay cameras.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu( "" )]
[RequireComponent( typeof( Camera ) )]
public class AmplifyMotionCamera : MonoBehaviour
{
	internal AmplifyMotionEffectBase m_owner;
	internal Matrix4x4 m_prevViewProj;
	internal Matrix4x4 m_currViewProj;
	internal Matrix4x4 m_invViewProj;

	private bool m_forceUpdate;
	/// <summary>
	/// Starts true so the first matrix and object update copies current into previous, which gives
	/// zero motion; UpdateTransforms clears it after its first full pass.
	/// </summary>
	private bool m_forceZero = true;
	/// <summary>
	/// Frame number of the last full UpdateTransforms pass, used so a second call in the same frame
	/// does nothing.
	/// </summary>
	private int m_frameId;
	private bool m_autoStep = true;

	private bool m_overlayCamera;

	/// <summary>
	/// Array copy of m_objSet used for iteration; it is valid only while m_objRefresh is false.
	/// </summary>
	internal AmplifyMotionObjectBase[] m_objects;
	internal HashSet<AmplifyMotionObjectBase> m_objSet = new HashSet<AmplifyMotionObjectBase>();
	internal bool m_objRefresh = true;


	public bool AutoStep { get { return m_autoStep; } }

	public bool Overlay { get { return m_overlayCamera; } }



	internal void AddObject( AmplifyMotionObjectBase obj )
	{
		bool added = m_objSet.Add( obj );
		m_objRefresh = true;
	}

	internal void RemoveObject( AmplifyMotionObjectBase obj )
	{
		bool removed = m_objSet.Remove( obj );
		m_objRefresh = true;
	}

	private void RefreshObjects()
	{
		// The array is reused when the counts match, and CopyTo then overwrites every slot because
		// the sizes are equal.
		if ( ( m_objects == null ) || ( m_objSet.Count != m_objects.Length ) )
			m_objects = new AmplifyMotionObjectBase[ m_objSet.Count ];

		m_objSet.CopyTo( m_objects );
		m_objRefresh = false;
	}

	void OnEnable()
	{
		AmplifyMotionEffectBase.AddInstance( this );

		if ( m_owner == null )
			m_owner = AmplifyMotionEffectBase.DefaultInstance;

		GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
		// Selects which depth parameter formula SetRenderState uses: true only when the graphics
		// device version string starts with "OpenGL".
		m_zTestLess = SystemInfo.graphicsDeviceVersion.StartsWith( "OpenGL" );
		m_forceUpdate = false;

		UpdateMatrices();
	}

	void OnDisable()
	{
		AmplifyMotionEffectBase.RemoveInstance( this );
	}

	void OnDestroy()
	{
		if (m_owner != null)
			m_owner.RemoveCamera(GetComponent<Camera>());
	}

	internal void AutoStepDisable()
	{
		// Only the change from auto-step to manual sets m_forceUpdate, so the next
		// UpdateTransforms call still runs once.
		if ( m_autoStep )
		{
			m_autoStep = false;
			m_forceUpdate = true;
		}
	}

	internal void AutoStepEnable()
	{
		m_autoStep = true;
	}

	internal void ForceUpdate()
	{
		m_forceUpdate = true;
	}

	internal void SetOverlayCamera( bool overlay )
	{
		m_overlayCamera = overlay;
	}

	void FixedUpdate()
	{
		if ( m_owner == null || !m_owner.enabled )
			return;

		if ( m_objRefresh )
			RefreshObjects();

		// update objects that step in the fixed update pass
		for ( int i = 0; i < m_objects.Length; i++ )
		{
			// FixedStep is true for mesh objects whose Rigidbody has no interpolation, so these
			// advance with physics and UpdateTransforms skips them.
			if ( m_objects[ i ].FixedStep )
				m_objects[ i ].UpdateTransform( this, m_forceZero );
		}
	}

	void Update()
	{
		if ( m_owner == null || !m_owner.enabled )
			return;

		// Turns the depth texture back on if it was cleared after OnEnable set it.
		if ( ( GetComponent<Camera>().depthTextureMode & DepthTextureMode.Depth ) == 0 )
			GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
	}

	void UpdateMatrices()
	{
		// Previous must be taken before current is overwritten; under force-zero it is instead set
		// equal to the new current below, so motion is zero.
		if ( !m_forceZero )
			m_prevViewProj = m_currViewProj;

		Camera cam = GetComponent<Camera>();
		Matrix4x4 m0 = cam.worldToCameraMatrix;
		Matrix4x4 p0 = GL.GetGPUProjectionMatrix( cam.projectionMatrix, false );
		m_currViewProj = p0 * m0;
		m_invViewProj = Matrix4x4.Inverse( m_currViewProj );

		if ( m_forceZero )
			m_prevViewProj = m_currViewProj;
	}

	internal void UpdateTransforms()
	{
		if ( Time.frameCount > m_frameId )
		{
			// Without auto-step, a frame is processed only after ForceUpdate or AutoStepDisable
			// sets m_forceUpdate.
			if ( m_autoStep || m_forceUpdate )
			{
				UpdateMatrices();

				if ( m_objRefresh )
					RefreshObjects();

				for ( int i = 0; i < m_objects.Length; i++ )
				{
					if ( !m_objects[ i ].FixedStep )
						m_objects[ i ].UpdateTransform( this, m_forceZero );
				}

				m_forceZero = false;
				m_forceUpdate = false;
				m_frameId = Time.frameCount;
			}
		}
	}

	bool m_zTestLess;
	internal void SetRenderState( float zspace )
	{
		if ( m_owner == null )
			return;

		Camera cam = GetComponent<Camera>();
		float near = cam.nearClipPlane;
		float far = cam.farClipPlane;

		Vector4 cameraParam;

		if ( m_zTestLess )
		{
			// Example with near 0.3 and far 1000: far/near is about 3333.3, so x is about -3332.3
			// and y about 3333.3 here, or -1666.2 and 1667.2 in the other branch; z and w then
			// divide these by far.
			cameraParam.x = 1 - far / near;
			cameraParam.y = far / near;
		}
		else
		{
			cameraParam.x = ( 1 - far / near ) / 2;
			cameraParam.y = ( 1 + far / near ) / 2;
		}

		cameraParam.z = cameraParam.x / far;
		cameraParam.w = cameraParam.y / far;

		Shader.SetGlobalVector( MotionBlurPropertyIDs.m_cameraParamsId, cameraParam );

		if ( m_objRefresh )
			RefreshObjects();

		for ( int i = 0; i < m_objects.Length; i++ )
		{
			// Layer mask test: an object on layer 8 is drawn only if bit 256 of cullingMask is
			// set.
			if ( ( cam.cullingMask & ( 1 << m_objects[ i ].gameObject.layer ) ) != 0 )
				m_objects[ i ].SetMaterialData( cam, zspace );
		}
	}

	void OnPostRender()
	{
		if ( m_owner == null )
			return;

		if ( m_owner.enabled && m_overlayCamera )
		{
			// The active render target is saved and restored so that drawing into the overlay
			// target does not change the target of later rendering.
			var currentRT = RenderTexture.active;
			Graphics.SetRenderTarget( m_owner.m_overlayRT );

			SetRenderState( m_owner.m_overlayZSpace );

			RenderTexture.active = currentRT;
		}
	}
}
