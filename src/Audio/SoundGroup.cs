/*
 * One sound of the sounds config, under its group name in Manager.audioData: the clips it may play
 * (one picked at random each time) and how far the noise of it carries for the AI.
 */
using System.Collections.Generic;

namespace Audio
{
	public class SoundGroup
	{
		public List<ClipSourceMap> audioClipMap = new List<ClipSourceMap>();

		public AIDirectorData.Noise noiseData;
	}
}
