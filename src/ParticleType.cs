/// <summary>
/// Particle kind stored as one byte; Dynamic is its only value, which is zero.
/// </summary>
public enum ParticleType : byte
{
  Dynamic,
}
