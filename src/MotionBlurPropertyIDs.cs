/*
 * The ids of the global shader properties the motion blur passes set.
 */
using UnityEngine;

public static class MotionBlurPropertyIDs
{
	public static readonly int m_cameraParamsId = Shader.PropertyToID("_MotionBlur_CameraParams");

	public static readonly int m_worldToClipPrevId = Shader.PropertyToID("_MotionBlur_WorldToClipPrev");

	public static readonly int m_objectIdId = Shader.PropertyToID("_MotionBlur_ObjectId");

	public static readonly int m_depthBiasId = Shader.PropertyToID("_MotionBlur_DepthBias");
}
