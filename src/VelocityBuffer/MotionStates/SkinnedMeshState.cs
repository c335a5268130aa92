using System;
using UnityEngine;
using System.Threading;

namespace VelocityBuffer.MotionStates
{
	/// <summary>
	/// Motion state definition for skinned mesh
	/// </summary>
	[System.Serializable]
	class SkinnedMeshState : MotionState
	{
		#region Internal Fields
		/// <summary>
		/// Number of bone weights per vertex
		/// </summary>
		int m_weightCount;

		/// <summary>
		/// Number of vertices involved in this calculation
		/// </summary>
		int m_vertexCount;

		/// <summary>
		/// Number of bones used for vertex transformation
		/// Necessary for bone history caching
		/// </summary>
		int m_boneCount;

		/// <summary>
		/// Reference to bone transform
		/// </summary>
		Transform[] m_bones;

		/// <summary>
		/// Cached inverse local to world transform
		/// Used for local velocity recovery
		/// </summary>
		Matrix4x4 m_invLocalToWorldMat;

		/// <summary>
		/// Cached local to world transform
		/// </summary>
		Matrix4x4 m_prevLocalToWorldMat;

		Matrix4x4 m_prevViewProjMat;


		Matrix4x4[] m_boneData;

		#region Cached Array Data to Avoid Construction Each Frame
		int[] m_boneIndex;
		float[] m_weight;
		#endregion

		#region Vertex Attributes
		Vector4[] m_currPosition;
		Vector2[] m_prevPosition;
		Vector3[] m_nonSkinnedVertex;
		Vector2[] m_motionOutput;
		#endregion

		#region Mesh and materials
		Mesh m_mesh;
		Material[] m_materials;
		bool[] m_multipassMask;
		SkinnedMeshRenderer m_skin;
		#endregion

		#region Thread Sync Event
		ManualResetEvent m_completionEvent;
		bool m_waitForCompletion;
		#endregion

		bool m_camHitObject;
		bool m_forceZero;
		bool m_lastIsVisible;
		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor for skinned mesh motion state
		/// </summary>
		public SkinnedMeshState( AmplifyMotionCamera owner, AmplifyMotionObjectBase obj ) :
			base( owner, obj )
		{
			m_skin = m_obj.GetComponent<SkinnedMeshRenderer>();
		}
		#endregion

		#region Overridden Functions
		/// <summary>
		/// Initializes Skinned Mesh Motion State machine
		/// </summary>
		internal override void Initialize()
		{
			// if bone data is not there, validation failed
			Transform[] renderBones = m_skin.bones;
			if ( renderBones == null || renderBones.Length == 0 )
			{
				Debug.LogWarning( "[AmplifyMotion] No bones was retrieved from renderer " + m_obj.name + " flagging object for removal" );
				m_error = true;
				return;
			}

			// even just 1 null bone is invalid
			int boneLen = renderBones.Length;
			for ( int i = 0; i < boneLen; i++ )
			{
				if ( renderBones[ i ] == null )
				{
					Debug.LogWarning( "[AmplifyMotion] Renderer bone array includes null bone this object (" + m_obj.name + ") will be flagged for removal" );
					m_error = true;
					return;
				}
			}

			base.Initialize();

			// cache amount of vertices for vertex buffer calculation
			m_vertexCount = m_skin.sharedMesh.vertexCount;

			// determine the quality of skinning
			if ( m_skin.quality == SkinQuality.Auto )
				m_weightCount = (int)QualitySettings.blendWeights;
			else
				m_weightCount = (int)m_skin.quality;

			// locally cache bone count for buffers
			m_bones = m_skin.bones;
			m_boneCount = m_skin.bones.Length;

			// allocate arrays
			m_boneData = new Matrix4x4[ m_boneCount ];
			m_nonSkinnedVertex = new Vector3[ m_vertexCount ];
			m_motionOutput = new Vector2[ m_vertexCount ];

			Vector4[] weights = new Vector4[ m_vertexCount * m_weightCount ];
			int[] boneIndex = new int[ m_vertexCount * m_weightCount ];
			float[] weight = ( m_weightCount <= 1 ) ? null : new float[ m_vertexCount * m_weightCount ];

			// calculate bone indices and weights for each vertex
			if ( m_weightCount == 1 )
				InitializeSingleIndex( weights, boneIndex );
			else
			{
				if ( m_weightCount == 2 )
					InitializeDualIndex( weights, boneIndex, weight );
				else
					InitializeFullIndex( weights, boneIndex, weight );
			}

			// create mesh and material for motion calculation
			Mesh skinnedMesh = m_skin.sharedMesh;
			m_mesh = new Mesh();
			m_mesh.vertices = skinnedMesh.vertices;
			m_mesh.uv2 = m_motionOutput;
			m_mesh.uv = skinnedMesh.uv;
			m_mesh.subMeshCount = skinnedMesh.subMeshCount;
			for ( int i = 0; i < skinnedMesh.subMeshCount; i++ )
				m_mesh.SetTriangles( skinnedMesh.GetTriangles( i ), i );

			// cache materials with its passes for drawing
			m_materials = m_skin.sharedMaterials;
			m_multipassMask = new bool[ m_materials.Length ];
			for ( int i = 0; i < m_materials.Length; i++ )
				m_multipassMask[ i ] = m_materials[ i ].GetTag( "RenderType", false ) == "TransparentCutout" && m_materials[ i ].HasProperty( "_Cutoff" );

			m_completionEvent = new ManualResetEvent( false );
			m_waitForCompletion = false;

			// assign output buffer
			m_currPosition = weights;
			m_boneIndex = boneIndex;
			m_weight = weight;

			m_prevPosition = new Vector2[ m_vertexCount ];
			m_lastIsVisible = false;
		}

		/// <summary>
		/// Cleans up all data in vertex buffer
		/// </summary>
		internal override void CleanVertexBuffer()
		{
			WaitForAsyncComplete();
			UnityEngine.Object.Destroy( m_mesh );
			if ( m_completionEvent != null && !m_waitForCompletion )
				m_completionEvent.Close();
		}

		/// <summary>
		/// Gathers on the main thread all information required by the asynchronous call
		/// </summary>
		void AsyncAcquireData()
		{
			// get bone and inverse world transform updated
			for ( int i = 0; i < m_boneCount; i++ )
			{
				m_boneData[ i ] = m_bones[ i ].localToWorldMatrix;
			}

			// cache inverse world for velocity recovery and calculation
			m_invLocalToWorldMat = m_obj.transform.worldToLocalMatrix;
			m_prevLocalToWorldMat = m_obj.transform.localToWorldMatrix;
			m_prevViewProjMat = m_owner.m_currViewProj;
		}

		/// <summary>
		/// Transforms bones into local space and skins the vertices
		/// </summary>
		void AsyncBoneUpdate( bool forceZero )
		{
			// update bone matrix with inverse world
			for ( int i = 0; i < m_boneCount; i++ )
			{
				m_boneData[ i ] = m_invLocalToWorldMat * m_boneData[ i ];
			}

			if ( m_weightCount == 1 )
				SingleIndexSkinning();
			else
			{
				if ( m_weightCount == 2 )
					DoubleIndexSkinning();
				else
					MultipleIndexSkinning();
			}
		}

		/// <summary>
		/// Calculates motion vectors with the skinned vertices
		/// </summary>
		/// <param name="forceZero">Clears motion output to zero</param>
		void AsyncCalculateMotion( bool forceZero )
		{
			// object has been updated, apply motion
			Vector4 clipPos = Vector4.zero;
			Vector4 pos = Vector4.one;
			Matrix4x4 worldViewProj = m_prevViewProjMat * m_prevLocalToWorldMat;

			for ( int i = 0; i < m_vertexCount; i++ )
			{
				pos.x = m_nonSkinnedVertex[ i ].x;
				pos.y = m_nonSkinnedVertex[ i ].y;
				pos.z = m_nonSkinnedVertex[ i ].z;

				// to clip space
				MultiplyMatrix4Vector4( ref clipPos, ref worldViewProj, pos );

				float rhw = 1.0f / clipPos[ 3 ];
				clipPos.x = clipPos.x * rhw;
				clipPos.y = clipPos.y * rhw;

				if ( m_camHitObject && !forceZero )
				{
					m_motionOutput[ i ].x = clipPos.x - m_prevPosition[ i ].x;
					m_motionOutput[ i ].y = clipPos.y - m_prevPosition[ i ].y;
				}
				else
				{
					m_motionOutput[ i ].x = 0;
					m_motionOutput[ i ].y = 0;
				}

				m_prevPosition[ i ].x = clipPos.x;
				m_prevPosition[ i ].y = clipPos.y;
			}
		}
		#endregion

		#region CORE of the animated, yet optimized, skinning algorithm.
		/// <summary>
		/// Initialize skinning parameter using a single bone
		/// </summary>
		void InitializeSingleIndex( Vector4[] vertexBuffer, int[] boneIndex )
		{
			Vector3[] vertices = m_skin.sharedMesh.vertices;
			Matrix4x4[] bindPoses = m_skin.sharedMesh.bindposes;
			BoneWeight[] weights = m_skin.sharedMesh.boneWeights;

			for ( int i = 0; i < m_vertexCount; i++ )
			{
				int bufferIndex = i * m_weightCount;
				int bone = boneIndex[ bufferIndex ] = weights[ i ].boneIndex0;

				vertexBuffer[ bufferIndex ] = bindPoses[ bone ].MultiplyPoint3x4( vertices[ i ] );
			}
		}
		void InitializeDualIndex( Vector4[] vertexBuffer, int[] boneIndex, float[] weight )
		{
			Vector3[] vertices = m_skin.sharedMesh.vertices;
			Matrix4x4[] bindPoses = m_skin.sharedMesh.bindposes;
			BoneWeight[] weights = m_skin.sharedMesh.boneWeights;

			for ( int i = 0; i < m_vertexCount; i++ )
			{
				int bufferIndex = i * m_weightCount;
				int boneIndexBuffer0 = ( boneIndex[ bufferIndex + 0 ] = weights[ i ].boneIndex0 );
				int boneIndexBuffer1 = ( boneIndex[ bufferIndex + 1 ] = weights[ i ].boneIndex1 );

				float weightBuffer0 = weights[ i ].weight0;
				float weightBuffer1 = weights[ i ].weight1;
				float sanitize = 1.0f / ( weightBuffer0 + weightBuffer1 );

				weight[ bufferIndex + 0 ] = weightBuffer0 *= sanitize;
				weight[ bufferIndex + 1 ] = weightBuffer1 *= sanitize;

				Vector3 sanitizedPos0 = weightBuffer0 * bindPoses[ boneIndexBuffer0 ].MultiplyPoint3x4( vertices[ i ] );
				Vector3 sanitizedPos1 = weightBuffer1 * bindPoses[ boneIndexBuffer1 ].MultiplyPoint3x4( vertices[ i ] );

				vertexBuffer[ bufferIndex + 0 ] = new Vector4( sanitizedPos0.x, sanitizedPos0.y, sanitizedPos0.z, weightBuffer0 );
				vertexBuffer[ bufferIndex + 1 ] = new Vector4( sanitizedPos1.x, sanitizedPos1.y, sanitizedPos1.z, weightBuffer1 );
			}
		}
		void InitializeFullIndex( Vector4[] vertexBuffer, int[] boneIndex, float[] weight )
		{
			// get mesh vertex, bone and weight information
			Vector3[] vertices = m_skin.sharedMesh.vertices;
			Matrix4x4[] bindPoses = m_skin.sharedMesh.bindposes;
			BoneWeight[] weights = m_skin.sharedMesh.boneWeights;

			// precalculate vertex positions as well as bone and weight index
			for ( int i = 0; i < m_vertexCount; i++ )
			{
				int bufferIndex = i * m_weightCount;
				int boneIndexBuffer0 = ( boneIndex[ bufferIndex + 0 ] = weights[ i ].boneIndex0 );
				int boneIndexBuffer1 = ( boneIndex[ bufferIndex + 1 ] = weights[ i ].boneIndex1 );
				int boneIndexBuffer2 = ( boneIndex[ bufferIndex + 2 ] = weights[ i ].boneIndex2 );
				int boneIndexBuffer3 = ( boneIndex[ bufferIndex + 3 ] = weights[ i ].boneIndex3 );

				float weightBuffer0 = weight[ bufferIndex + 0 ] = weights[ i ].weight0;
				float weightBuffer1 = weight[ bufferIndex + 1 ] = weights[ i ].weight1;
				float weightBuffer2 = weight[ bufferIndex + 2 ] = weights[ i ].weight2;
				float weightBuffer3 = weight[ bufferIndex + 3 ] = weights[ i ].weight3;

				Vector3 sanitizedPos0 = weightBuffer0 * bindPoses[ boneIndexBuffer0 ].MultiplyPoint3x4( vertices[ i ] );
				Vector3 sanitizedPos1 = weightBuffer1 * bindPoses[ boneIndexBuffer1 ].MultiplyPoint3x4( vertices[ i ] );
				Vector3 sanitizedPos2 = weightBuffer2 * bindPoses[ boneIndexBuffer2 ].MultiplyPoint3x4( vertices[ i ] );
				Vector3 sanitizedPos3 = weightBuffer3 * bindPoses[ boneIndexBuffer3 ].MultiplyPoint3x4( vertices[ i ] );

				vertexBuffer[ bufferIndex + 0 ] = new Vector4( sanitizedPos0.x, sanitizedPos0.y, sanitizedPos0.z, weightBuffer0 );
				vertexBuffer[ bufferIndex + 1 ] = new Vector4( sanitizedPos1.x, sanitizedPos1.y, sanitizedPos1.z, weightBuffer1 );
				vertexBuffer[ bufferIndex + 2 ] = new Vector4( sanitizedPos2.x, sanitizedPos2.y, sanitizedPos2.z, weightBuffer2 );
				vertexBuffer[ bufferIndex + 3 ] = new Vector4( sanitizedPos3.x, sanitizedPos3.y, sanitizedPos3.z, weightBuffer3 );
			}
		}

		void MultiplyMatrix4Vector4( ref Vector4 outV, ref Matrix4x4 lhs, Vector4 vector )
		{
			outV.x = lhs.m00 * vector.x + lhs.m01 * vector.y + lhs.m02 * vector.z + lhs.m03 * vector.w;
			outV.y = lhs.m10 * vector.x + lhs.m11 * vector.y + lhs.m12 * vector.z + lhs.m13 * vector.w;
			outV.z = lhs.m20 * vector.x + lhs.m21 * vector.y + lhs.m22 * vector.z + lhs.m23 * vector.w;
			outV.w = lhs.m30 * vector.x + lhs.m31 * vector.y + lhs.m32 * vector.z + lhs.m33 * vector.w;
		}

		void MultiplyMatrix4Point( ref Vector3 outV, ref Matrix4x4 lhs, Vector4 vector )
		{
			outV.x = lhs.m00 * vector.x + lhs.m01 * vector.y + lhs.m02 * vector.z + lhs.m03;
			outV.y = lhs.m10 * vector.x + lhs.m11 * vector.y + lhs.m12 * vector.z + lhs.m13;
			outV.z = lhs.m20 * vector.x + lhs.m21 * vector.y + lhs.m22 * vector.z + lhs.m23;
		}

		void MultiplyMatrix4Point4( ref Vector3 outV, ref Matrix4x4 lhs, Vector4 vector )
		{
			outV.x = lhs.m00 * vector.x + lhs.m01 * vector.y + lhs.m02 * vector.z + lhs.m03 * vector.w;
			outV.y = lhs.m10 * vector.x + lhs.m11 * vector.y + lhs.m12 * vector.z + lhs.m13 * vector.w;
			outV.z = lhs.m20 * vector.x + lhs.m21 * vector.y + lhs.m22 * vector.z + lhs.m23 * vector.w;
		}

		void MultiplyMatrix4Point4Accum( ref Vector3 outV, ref Matrix4x4 lhs, Vector4 vector )
		{
			outV.x += lhs.m00 * vector.x + lhs.m01 * vector.y + lhs.m02 * vector.z + lhs.m03 * vector.w;
			outV.y += lhs.m10 * vector.x + lhs.m11 * vector.y + lhs.m12 * vector.z + lhs.m13 * vector.w;
			outV.z += lhs.m20 * vector.x + lhs.m21 * vector.y + lhs.m22 * vector.z + lhs.m23 * vector.w;
		}

		/// <summary>
		/// CORE of the Motion Skinning algorithm for single index per vertex
		/// </summary>
		void SingleIndexSkinning()
		{
			for ( int i = 0; i < m_vertexCount; i++ )
			{
				MultiplyMatrix4Point( ref m_nonSkinnedVertex[ i ], ref m_boneData[ m_boneIndex[ i ] ], m_currPosition[ i ] );
			}
		}
		void DoubleIndexSkinning()
		{
			Vector3 result = Vector3.zero;
			for ( int i = 0; i < m_vertexCount; i++ )
			{
				int bufferIndex = i * 2;
				int boneIndex0 = m_boneIndex[ bufferIndex + 0 ];
				int boneIndex1 = m_boneIndex[ bufferIndex + 1 ];
				float weight = m_weight[ bufferIndex + 1 ];

				MultiplyMatrix4Point4( ref result, ref m_boneData[ boneIndex0 ], m_currPosition[ bufferIndex + 0 ] );
				if ( weight != 0.0f )
					MultiplyMatrix4Point4Accum( ref result, ref m_boneData[ boneIndex1 ], m_currPosition[ bufferIndex + 1 ] );

				m_nonSkinnedVertex[ i ] = result;
			}
		}
		void MultipleIndexSkinning()
		{
			Vector3 result = Vector3.zero;
			for ( int i = 0; i < m_vertexCount; i++ )
			{
				int bufferIndex = i * 4;
				int boneIndex0 = m_boneIndex[ bufferIndex + 0 ];
				int boneIndex1 = m_boneIndex[ bufferIndex + 1 ];
				int boneIndex2 = m_boneIndex[ bufferIndex + 2 ];
				int boneIndex3 = m_boneIndex[ bufferIndex + 3 ];

				float weight1 = m_weight[ bufferIndex + 1 ];
				float weight2 = m_weight[ bufferIndex + 2 ];
				float weight3 = m_weight[ bufferIndex + 3 ];

				MultiplyMatrix4Point4( ref result, ref m_boneData[ boneIndex0 ], m_currPosition[ bufferIndex + 0 ] );
				if ( weight1 != 0.0f )
					MultiplyMatrix4Point4Accum( ref result, ref m_boneData[ boneIndex1 ], m_currPosition[ bufferIndex + 1 ] );
				if ( weight2 != 0.0f )
					MultiplyMatrix4Point4Accum( ref result, ref m_boneData[ boneIndex2 ], m_currPosition[ bufferIndex + 2 ] );
				if ( weight3 != 0.0f )
					MultiplyMatrix4Point4Accum( ref result, ref m_boneData[ boneIndex3 ], m_currPosition[ bufferIndex + 3 ] );

				m_nonSkinnedVertex[ i ] = result;
			}
		}
		#endregion

		#region Processing Functions
		/// <summary>
		/// Async Motion Skinning call, signals completion when done
		/// </summary>
		internal override void AsyncUpdate()
		{
			try
			{
				AsyncBoneUpdate( m_forceZero );
				AsyncCalculateMotion( m_forceZero );
			}
			catch ( Exception e )
			{
				Debug.LogError( "[AmplifyMotion] Thread exited with errors " + e.Message );
			}
			finally
			{
				m_completionEvent.Set();
			}
		}

		/// <summary>
		/// Gathers bone data and queues the asynchronous motion calculation
		/// </summary>
		internal override void UpdateTransform( bool forceZero )
		{
			if ( !m_initialized )
			{
				Initialize();
				return;
			}

			bool isVisible = m_skin.isVisible;

			if ( !m_error )
			{
				if ( isVisible || forceZero )
				{
					AsyncAcquireData();

					m_camHitObject = ( m_owner.m_owner.CullingMask & ( 1 << m_obj.gameObject.layer ) ) != 0;
					m_forceZero = !m_lastIsVisible || forceZero;

					m_completionEvent.Reset();
					m_waitForCompletion = true;

					m_owner.m_owner.WorkerPool.EnqueueAsyncUpdate( this );
				}
			}

			m_lastIsVisible = isVisible;
		}

		/// <summary>
		/// Forces the main thread to wait if here is extra work to be done by async thread
		/// </summary>
		internal void WaitForAsyncComplete()
		{
			if ( m_waitForCompletion )
			{
				// ensure thread is still running
				if ( !m_completionEvent.WaitOne( WaitTimeout ) )
				{
					Debug.LogWarning( "[AmplifyMotion] Async update failed to complete" );
					return;
				}
				m_waitForCompletion = false;
			}
		}

		/// <summary>
		/// Uploads skinned vertices and motion vectors, then draws the velocity passes
		/// </summary>
		internal override void PassMaterialData( Camera cam, float zscale )
		{
			if ( !m_initialized || m_error )
				return;

			if ( !m_skin.isVisible )
				return;

			// ensure thread has finished
			WaitForAsyncComplete();

			m_mesh.vertices = m_nonSkinnedVertex;
			m_mesh.uv2 = m_motionOutput;

			int objectID = m_camHitObject ? m_owner.m_owner.FetchObjectId( m_obj.gameObject ) : 255;
			Shader.SetGlobalFloat( MotionBlurPropertyIDs.m_objectIdId, objectID * 0.003921569f );
			Shader.SetGlobalFloat( MotionBlurPropertyIDs.m_depthBiasId, !m_camHitObject ? 0 : zscale );

			// draw
			for ( int m = 0; m < m_materials.Length; m++ )
			{
				var material = m_materials[ m ];
				bool hasTransparency = m_multipassMask[ m ];
				int pass = hasTransparency ? 1 : 0;

				if ( hasTransparency )
				{
					m_owner.m_owner.m_skinnedFillMaterial.mainTexture = material.mainTexture;
					m_owner.m_owner.m_skinnedFillMaterial.SetFloat( "_Cutoff", material.GetFloat( "_Cutoff" ) );
				}

				if ( m_owner.m_owner.m_skinnedFillMaterial.SetPass( pass ) )
					Graphics.DrawMeshNow( m_mesh, m_obj.transform.localToWorldMatrix, m );
			}
		}
		#endregion
	}
}
