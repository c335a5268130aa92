// Stands in for the engine (UnityEngine): Camera, kept as plain values; a plain perspective model maps points to the screen and nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public DepthTextureMode depthTextureMode;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public bool hdr;
		public RenderTexture targetTexture;

		// The first enabled camera whose GameObject is tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Camera.allCameras)
				{
					if (camera.gameObject.tag == "MainCamera")
					{
						return camera;
					}
				}
				return null;
			}
		}

		// The camera being rendered; nothing renders here, so there is none.
		public static Camera current
		{
			get { return null; }
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera camera in Object.FindObjectsOfType<Camera>())
				{
					if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy)
					{
						list.Add(camera);
					}
				}
				return list.ToArray();
			}
		}

		public int pixelWidth
		{
			// This is the full target or screen width in this stub, and pixelHeight is likewise
			// the full height; in Unity both are scaled by the camera's viewport rect, which this
			// stub does not have.
			get { return Math.Max(1, this.targetTexture != null ? this.targetTexture.width : Screen.width); }
		}

		public int pixelHeight
		{
			get { return Math.Max(1, this.targetTexture != null ? this.targetTexture.height : Screen.height); }
		}

		// Camera space looks down -z, as the engine's does.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 m = this.transform.worldToLocalMatrix;
				m.m20 = -m.m20;
				m.m21 = -m.m21;
				m.m22 = -m.m22;
				m.m23 = -m.m23;
				return m;
			}
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				float f = 1f / this.TanHalfFov();
				Matrix4x4 m = Matrix4x4.zero;
				m.m00 = f / this.Aspect();
				m.m11 = f;
				m.m22 = -(this.farClipPlane + this.nearClipPlane) / (this.farClipPlane - this.nearClipPlane);
				m.m23 = -2f * this.farClipPlane * this.nearClipPlane / (this.farClipPlane - this.nearClipPlane);
				m.m32 = -1f;
				return m;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 _position)
		{
			Transform t = this.transform;
			Vector3 d = _position - t.position;
			float cz = Vector3.Dot(d, t.forward);
			float nx = Vector3.Dot(d, t.right) / (cz * this.TanHalfFov() * this.Aspect());
			float ny = Vector3.Dot(d, t.up) / (cz * this.TanHalfFov());
			return new Vector3((nx + 1f) * 0.5f * this.pixelWidth, (ny + 1f) * 0.5f * this.pixelHeight, cz);
		}

		// The ray starts on the near plane and goes through the given pixel.
		public Ray ScreenPointToRay(Vector3 _position)
		{
			Transform t = this.transform;
			float nx = _position.x / this.pixelWidth * 2f - 1f;
			float ny = _position.y / this.pixelHeight * 2f - 1f;
			Vector3 dir = t.forward + t.right * (nx * this.TanHalfFov() * this.Aspect()) + t.up * (ny * this.TanHalfFov());
			return new Ray(t.position + dir * this.nearClipPlane, dir.normalized);
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which renders the camera's view into its
		/// target.
		/// </summary>
		public void Render()
		{
		}

		private float TanHalfFov()
		{
			return (float)Math.Tan(this.fieldOfView * 0.5 * Math.PI / 180.0);
		}

		private float Aspect()
		{
			return (float)this.pixelWidth / this.pixelHeight;
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1
	}

	public enum RenderingPath
	{
		UsePlayerSettings = -1,
		VertexLit = 0,
		Forward = 1,
		DeferredLighting = 2,
		DeferredShading = 3
	}
}
