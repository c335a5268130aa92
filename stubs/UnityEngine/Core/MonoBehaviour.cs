// Stands in for the engine (UnityEngine): the base of scripts; the EngineLoop sends their messages and steps their coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;

		internal bool started;

		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			if (_routine == null)
			{
				return null;
			}
			if ((object)go == null || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineLoop.StartCoroutine(this, _routine);
		}

		public void StopCoroutine(IEnumerator _routine)
		{
			EngineLoop.StopCoroutines(this, _routine, null);
		}

		public void StopCoroutine(Coroutine _routine)
		{
			EngineLoop.StopCoroutines(this, null, _routine);
		}
	}
}
