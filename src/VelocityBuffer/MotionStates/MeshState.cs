using UnityEngine;

namespace VelocityBuffer.MotionStates
{
	/// <summary>
	/// Motion state for mesh
	/// </summary>
	[System.Serializable]
	class MeshState : MotionState
	{
		/// <summary>
		/// Reference to the renderer component
		/// </summary>
		public MeshRenderer m_renderer;

		public Matrix4x4 m_prevWorldToClip;
		public Matrix4x4 m_currWorldToClip;
		public Quaternion m_currRotation;
		public Vector3 m_currPosition;
		public Vector3 m_currScale;

		Mesh m_mesh;

		Material[] m_materials;
		bool[] m_multipassMask;

		public bool m_hasMoved;
		bool m_prevIsVisible;

		/// <summary>
		/// Constructor for Mesh Motion State
		/// </summary>
		public MeshState( AmplifyMotionCamera owner, AmplifyMotionObjectBase obj ) :
				   base( owner, obj )
		{
			// look for mesh renderer on the AMP owner
			m_renderer = obj.GetComponent<MeshRenderer>();
		}

		/// <summary>
		/// Initialize history buffer of this state machine
		/// </summary>
		internal override void Initialize()
		{
			MeshFilter filter = m_obj.GetComponent<MeshFilter>();
			// if there is no mesh, flag registered object for removal
			if ( filter == null || filter.sharedMesh == null )
			{
				Debug.LogError( "[AmplifyMotion] No mesh was assigned to " + m_obj.name );
				m_error = true;
				return;
			}

			base.Initialize();

			// cache for counting
			m_mesh = filter.sharedMesh;

			// cache materials with its passes for drawing
			m_materials = m_renderer.sharedMaterials;
			m_multipassMask = new bool[ m_materials.Length ];
			for ( int i = 0; i < m_materials.Length; i++ )
				m_multipassMask[ i ] = m_materials[ i ].GetTag( "RenderType", false ) == "TransparentCutout" && m_materials[ i ].HasProperty( "_Cutoff" );

			m_prevIsVisible = false;
		}

		bool VectorChanged( Vector3 a, Vector3 b )
		{
			return Vector3.SqrMagnitude( a - b ) > 0;
		}

		bool RotationChanged( Quaternion a, Quaternion b )
		{
			Vector4 diff = new Vector4( a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w );
			return Vector4.SqrMagnitude( diff ) > 0;
		}

		/// <summary>
		/// Detects transform changes and updates the world to clip matrices
		/// </summary>
		internal override void UpdateTransform( bool forceZero )
		{
			if ( !m_initialized )
			{
				Initialize();
				return;
			}

			if ( !forceZero && m_prevIsVisible )
				m_prevWorldToClip = m_currWorldToClip;

			Transform t = m_obj.transform;

			m_hasMoved = true;

			if ( !m_owner.Overlay )
			{
				Vector3 position = t.position;
				Quaternion rotation = t.rotation;
				Vector3 scale = t.lossyScale;

				m_hasMoved = forceZero ||
							   VectorChanged( position, m_currPosition ) ||
							   RotationChanged( rotation, m_currRotation ) ||
							   VectorChanged( scale, m_currScale );

				if ( m_hasMoved )
				{
					m_currPosition = position;
					m_currRotation = rotation;
					m_currScale = scale;
				}
			}

			m_currWorldToClip = m_owner.m_currViewProj * t.localToWorldMatrix;

			if ( forceZero || !m_prevIsVisible )
				m_prevWorldToClip = m_currWorldToClip;

			m_prevIsVisible = m_renderer.isVisible;
		}

		/// <summary>
		/// Draws velocity data of the mesh directly into render target
		/// </summary>
		internal override void PassMaterialData( Camera cam, float zscale )
		{
			if ( !m_initialized || m_error )
				return;

			if ( !m_renderer.isVisible )
				return;

			// render camera is does not cull current object's layer
			bool camHitObject = ( m_owner.m_owner.CullingMask & ( 1 << m_obj.gameObject.layer ) ) != 0;

			if ( !camHitObject || m_hasMoved )
			{
				// set object id override
				int objectID = camHitObject ? m_owner.m_owner.FetchObjectId( m_obj.gameObject ) : 255;
				Shader.SetGlobalMatrix( MotionBlurPropertyIDs.m_worldToClipPrevId, m_prevWorldToClip );
				Shader.SetGlobalFloat( MotionBlurPropertyIDs.m_objectIdId, objectID * 0.003921569f );
				Shader.SetGlobalFloat( MotionBlurPropertyIDs.m_depthBiasId, !camHitObject ? 0 : zscale );

				// render
				for ( int m = 0; m < m_materials.Length; m++ )
				{
					var material = m_materials[ m ];
					bool hasTransparency = m_multipassMask[ m ];
					int pass = hasTransparency ? 1 : 0;

					if ( hasTransparency )
					{
						m_owner.m_owner.m_fillMaterial.mainTexture = material.mainTexture;
						m_owner.m_owner.m_fillMaterial.SetFloat( "_Cutoff", material.GetFloat( "_Cutoff" ) );
					}

					if ( m_owner.m_owner.m_fillMaterial.SetPass( pass ) )
						Graphics.DrawMeshNow( m_mesh, m_obj.transform.localToWorldMatrix, m );
				}
			}
		}
	}
}
