// Stands in for Amplify Motion's worker pool: with no worker threads, a queued motion state's AsyncUpdate runs at once on the caller's thread.
using System.Reflection;

namespace AmplifyMotion
{
	public class WorkerThreadPool
	{
		/// <summary>
		/// _state is a skinned motion state of the game's assembly; its AsyncUpdate (internal
		/// there) is found by name, as the engine finds messages, and signals completion itself.
		/// </summary>
		public void EnqueueAsyncUpdate(object _state)
		{
			MethodInfo update = _state.GetType().GetMethod("AsyncUpdate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (update != null)
			{
				update.Invoke(_state, null);
			}
		}
	}
}
