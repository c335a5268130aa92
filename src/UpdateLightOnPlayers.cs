/*
 * Tints a player model's materials by the world's light at its position, so the model is as dark as
 * the place it stands in. With IsSkinnedMesh only the skinned renderers are tinted.
 */
using UnityEngine;

public class UpdateLightOnPlayers : MonoBehaviour
{
	private const float UpdateInterval = 0.5f;

	public bool IsSkinnedMesh;

	private float nextUpdateTime;

	protected void Update()
	{
		if (Time.time >= nextUpdateTime)
		{
			ForceUpdate();
		}
	}

	public void ForceUpdate()
	{
		nextUpdateTime = Time.time + UpdateInterval;
		World world = (GameManager.Instance != null) ? GameManager.Instance.World : null;
		if (world == null)
		{
			return;
		}
		float light = world.GetLightBrightness(World.worldToBlockPos(base.transform.position));
		Color tint = new Color(light, light, light, 1f);
		Renderer[] renderers = IsSkinnedMesh ? base.GetComponentsInChildren<SkinnedMeshRenderer>() : base.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers)
		{
			foreach (Material material in renderer.materials)
			{
				material.color = tint;
			}
		}
	}
}
