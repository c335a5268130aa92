// Stands in for the engine (UnityEngine.Audio): the audio mixer asset; nothing is mixed or played.
namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
	}
}
