using UnityEngine;

/// <summary>
/// On a part's bone of the vehicle preview: tints the part's renderers while it is highlighted.
/// </summary>
public class NGuiVehiclePartHighlight : MonoBehaviour
{
	private static readonly Color highlightColor = new Color(1f, 0.9f, 0.4f);

	private Renderer[] renderers;

	private Color[] colors;

	public void SetHighlighted(bool _bOn)
	{
		if (renderers == null)
		{
			renderers = GetComponentsInChildren<Renderer>();
			colors = new Color[renderers.Length];
			for (int i = 0; i < renderers.Length; i++)
			{
				colors[i] = renderers[i].sharedMaterial != null ? renderers[i].sharedMaterial.color : Color.white;
			}
		}
		for (int i = 0; i < renderers.Length; i++)
		{
			if (renderers[i].sharedMaterial != null)
			{
				renderers[i].sharedMaterial.color = _bOn ? highlightColor : colors[i];
			}
		}
	}
}
