/// <summary>
/// Holds nine distortion scalars, each multiplied by 1.5 in the static constructor, so the table
/// runs 0, 0.3, 0.225, then 0.15.
/// </summary>
public class VertexDistortion
{
	private static readonly float[] scalars;

	static VertexDistortion()
	{
		VertexDistortion.scalars = new float[]
		{
			0f,
			0.2f,
			0.15f,
			0.1f,
			0.1f,
			0.1f,
			0.1f,
			0.1f,
			0.1f
		};
		for (int i = 0; i < VertexDistortion.scalars.Length; i++)
		{
			VertexDistortion.scalars[i] *= 1.5f;
		}
	}
}
