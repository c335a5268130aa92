// Stands in for the engine (UnityEngine): an animator layer's state, as the stand-in Animator records it on Play/CrossFade.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private readonly int hash;
		private readonly float time;

		internal AnimatorStateInfo(int _hash, float _normalizedTime)
		{
			hash = _hash;
			time = _normalizedTime;
		}

		public int nameHash => hash;
		public int fullPathHash => hash;
		public float normalizedTime => time;
		public float length => 0f;
	}
}
