using UnityEngine;

namespace VelocityBuffer.MotionStates
{
	#region Enumerations
	/// <summary>
	/// Renderer types of a motion object
	/// </summary>
	[System.Serializable]
	public enum ObjectMotionType
	{
		/// <summary>
		/// Standard mesh
		/// </summary>
		Mesh,
		/// <summary>
		/// Skinned mesh with a bone based animation
		/// </summary>
		Skinned
	}
	#endregion
}

#region Motion State Machine
/// <summary>
/// Abstract class that stores velocity buffer information and calculates velocity vectors
/// </summary>
[System.Serializable]
internal abstract class MotionState
{
	#region Constants and Readonly declarations
	/// <summary>
	/// How long to wait for the thread to finish if main thread blocks and awaits
	/// </summary>
	public const int WaitTimeout = 100;
	#endregion

	#region Internal Fields
	/// <summary>
	/// Flag indicating if there was an error
	/// </summary>
	protected bool m_error;

	/// <summary>
	/// Flag indicating if the history buffer of the state machine was initialized
	/// </summary>
	protected bool m_initialized;

	/// <summary>
	/// Reference to Motion Blur camera
	/// </summary>
	protected AmplifyMotionCamera m_owner;

	/// <summary>
	/// Reference to motion object
	/// </summary>
	protected AmplifyMotionObjectBase m_obj;
	#endregion

	/// <summary>
	/// Updates the transform history of the object for the owning camera
	/// </summary>
	/// <param name="forceZero">Requires ZERO HISTORY buffer update flag</param>
	internal abstract void UpdateTransform( bool forceZero );

	#region Constructor
	/// <summary>
	/// Default constructor
	/// </summary>
	/// <param name="owner">Reference to Motion Blur camera</param>
	/// <param name="obj">Motion object</param>
	public MotionState( AmplifyMotionCamera owner, AmplifyMotionObjectBase obj )
	{
		m_error = false;
		m_initialized = false;
		m_owner = owner;
		m_obj = obj;
	}
	#endregion

	/// <summary>
	/// Reference to Motion Blur camera
	/// </summary>
	public AmplifyMotionCamera Owner { get { return m_owner; } }

	#region Virtual Functions
	/// <summary>
	/// Initialize history buffer of this state machine
	/// </summary>
	internal virtual void Initialize()
	{
		m_initialized = true;
	}

	/// <summary>
	/// Cleans up any data in vertex buffer
	/// Called when object is removed from a camera
	/// </summary>
	internal virtual void CleanVertexBuffer()
	{
	}

	/// <summary>
	/// Asynchronous function to compute motion, running outside of main thread
	/// </summary>
	internal virtual void AsyncUpdate()
	{
	}

	/// <summary>
	/// Synchronous function to update and pass information to the Motion Blur module
	/// </summary>
	/// <param name="zscale">Depth scale for post processing shader</param>
	internal virtual void PassMaterialData( Camera cam, float zscale )
	{
	}
	#endregion
}
#endregion
