// Stands in for the engine (UnityEngine): a sound clip; it holds its sizes and no sample data.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public int channels { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : 0f;

		public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = _name;
			clip.samples = _lengthSamples;
			clip.channels = _channels;
			clip.frequency = _frequency;
			return clip;
		}
	}
}
