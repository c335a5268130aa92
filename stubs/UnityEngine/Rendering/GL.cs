// Stands in for the engine (UnityEngine): immediate drawing (GL) and Graphics; nothing is drawn.
namespace UnityEngine
{
	public static class GL
	{
		public const int LINES = 1;

		public static void Begin(int _mode)
		{
		}

		public static void End()
		{
		}

		public static void Vertex3(float _x, float _y, float _z)
		{
		}

		public static void Color(Color _c)
		{
		}

		public static void MultMatrix(Matrix4x4 _m)
		{
		}

		// Projections are kept in the one convention used here, so the matrix is returned as given.
		public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 _proj, bool _renderIntoTexture)
		{
			return _proj;
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture _source, RenderTexture _dest, Material _mat, int _pass)
		{
		}

		public static void DrawMeshNow(Mesh _mesh, Matrix4x4 _matrix, int _materialIndex)
		{
		}

		public static void SetRenderTarget(RenderTexture _rt)
		{
			RenderTexture.active = _rt;
		}
	}
}
