// Stands in for the engine (UnityEngine): particle components; emitted particles are counted as alive for their lifetime and never drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		private const float ParticleLifetime = 5f;
		private float lastEmitTime = float.NegativeInfinity;

		public void Emit(int _count)
		{
			if (_count > 0)
			{
				this.lastEmitTime = Time.time;
			}
		}

		public bool IsAlive()
		{
			return Time.time < this.lastEmitTime + ParticleSystem.ParticleLifetime;
		}
	}

	public class ParticleEmitter : Component
	{
	}
}
