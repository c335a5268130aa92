/*
 * What a block is made of: how hard and heavy it is, how it holds to its neighbours, the sound of
 * steps on it and the forge category it melts into. materials holds every material by id.
 */
using System.Collections.Generic;

public class MaterialBlock
{
	public class StepSound
	{
		public string name;

		public StepSound(string _name)
		{
			this.name = _name;
		}
	}

	public static Dictionary<string, MaterialBlock> materials;

	public static MaterialBlock water;

	public string id;

	public DataItem<float> Hardness = new DataItem<float>(1f);

	public DataItem<int> Mass = new DataItem<int>(1);

	public int StabilityGlue = 10;

	public StepSound stepSound;

	public string SurfaceCategory;

	public string ForgeCategory;

	public float Friction = 1f;

	public int FertileLevel;

	public bool IsLiquid;

	public bool IsPlant;

	public bool IsGroundCover;

	public MaterialBlock(string _id)
	{
		this.id = _id;
	}

	public static void InitStatic()
	{
		MaterialBlock.materials = new Dictionary<string, MaterialBlock>();
		MaterialBlock.water = null;
	}

	public static void Cleanup()
	{
		MaterialBlock.materials = null;
		MaterialBlock.water = null;
	}
}
