using UnityEngine;

/// <summary>
/// The camera's debug switch for the scene's lights: turns them all on or off, and keeps how often
/// (per second) the lights' level of detail is updated.
/// </summary>
public class LightViewer : MonoBehaviour
{
	private float updateFrequency = 1f;

	public void TurnOnAllLights()
	{
		setAllLights(true);
	}

	public void TurnOffAllLights()
	{
		setAllLights(false);
	}

	public void SetUpdateFrequency(float _frequency)
	{
		updateFrequency = _frequency;
	}

	private static void setAllLights(bool _on)
	{
		foreach (Light light in Object.FindObjectsOfType<Light>())
		{
			light.enabled = _on;
		}
	}
}
