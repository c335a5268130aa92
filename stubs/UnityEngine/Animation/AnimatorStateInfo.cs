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
		public int shortNameHash => hash;
		public int tagHash => 0;
		public float normalizedTime => time;
		public float length => 0f;

		public bool IsName(string _name) => hash != 0 && Animator.StringToHash(_name) == hash;

		public bool IsTag(string _tag) => false;
	}
}
