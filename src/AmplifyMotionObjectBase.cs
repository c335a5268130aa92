/*
 * Gives a scene object one MotionState per camera whose culling mask includes its layer, built as
 * a mesh or skinned state by m_motionType. Per-camera calls to UpdateTransform and SetMaterialData
 * go to the state for that camera and do nothing when it has none. States are initialized in
 * DelayedStart, run from Start or a later Update once an effect instance exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelocityBuffer.MotionStates;

[AddComponentMenu( "" )]
public class AmplifyMotionObjectBase : MonoBehaviour
{
	internal static bool MotionBufferEnabled = true;

	[SerializeField]
	private bool m_motionBufferedFlag = MotionBufferEnabled;

	private ObjectMotionType m_motionType;
	private bool m_motionUpdated;
	private bool m_fixedStep;
	private int m_frameId;

	private Dictionary<Camera, MotionState> m_motion = new Dictionary<Camera, MotionState>();

	internal bool FixedStep
	{
		get { return m_fixedStep; }
	}

	internal int MotionFrameId
	{
		get { return m_frameId; }
	}

	internal void AddCamera( AmplifyMotionCamera cam )
	{
		Camera camera = cam.GetComponent<Camera>();
		int camMask = camera.cullingMask;
		if ( ( camMask & ( 1 << this.gameObject.layer ) ) != 0 )
		{
			// A camera added twice keeps its first state.
			if ( !m_motion.ContainsKey( camera ) )
			{
				MotionState newState = null;

				switch ( m_motionType )
				{
					case ObjectMotionType.Mesh:
						newState = new MeshState( cam, this );
						break;
					case ObjectMotionType.Skinned:
						newState = new SkinnedMeshState( cam, this );
						break;
					default:
						// An unknown type throws before the camera or dictionary is changed.
						throw new Exception( "Unknown render type" );
				}

				// The flag is shared by all cameras and recomputed on each new camera: true only
				// for a Mesh with a Rigidbody using no interpolation.
				m_fixedStep = false;

				if ( m_motionType == ObjectMotionType.Mesh )
				{
					var body = GetComponent<Rigidbody>();
					if ( body != null )
					{
						if ( body.interpolation == RigidbodyInterpolation.None )
							m_fixedStep = true;
					}
				}

				cam.AddObject( this );
				m_motion.Add( camera, newState );
			}
		}
	}

	internal void RemoveCamera( AmplifyMotionCamera cam )
	{
		MotionState state;
		Camera camera = cam.GetComponent<Camera>();
		if ( m_motion.TryGetValue( camera, out state ) )
		{
			cam.RemoveObject( this );
			if ( m_motion.TryGetValue( camera, out state ) )
				state.CleanVertexBuffer();

			m_motion.Remove( camera );
		}
	}

	void OnDisable()
	{
		// Clearing the flag makes the next Update run DelayedStart again, so states are
		// reinitialized after re-enabling.
		AmplifyMotionEffectBase.AddOrigin( this );
		m_motionUpdated = false;
	}

	void DelayedStart()
	{
		foreach ( var m in m_motion.Values )
		{
			m.Initialize();
		}
		m_motionUpdated = true;
	}

	void Start()
	{
		if ( AmplifyMotionEffectBase.Instance == null )
			return;

		if ( !m_motionUpdated )
			DelayedStart();
	}

	void Update()
	{
		if ( AmplifyMotionEffectBase.Instance == null )
			return;

		if ( !m_motionUpdated )
			DelayedStart();
	}

	internal void UpdateTransform( AmplifyMotionCamera owner, bool forceZero )
	{
		MotionState state;
		if ( m_motion.TryGetValue( owner.GetComponent<Camera>(), out state ) )
			state.UpdateTransform( forceZero );
	}

	internal void SetMaterialData( Camera cam, float zscale )
	{
		MotionState state = null;
		if ( m_motion.TryGetValue( Camera.current, out state ) )
			state.PassMaterialData( cam, zscale );
	}
}
