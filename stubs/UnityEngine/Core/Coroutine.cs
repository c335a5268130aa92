// Stands in for the engine (UnityEngine): coroutines and what they can wait for; the EngineLoop steps them once a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;

		internal readonly IEnumerator routine;

		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

		internal object waitFor;

		internal int waitFrame;

		private float resumeTime;

		internal bool done;

		internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			owner = _owner;
			routine = _routine;
			stack.Push(_routine);
		}

		internal bool WaitsForEndOfFrame => waitFor is WaitForEndOfFrame;

		// Whether what the coroutine last yielded lets it go on (always on a later frame than the yield).
		internal bool Ready()
		{
			if (Time.frameCount <= waitFrame || WaitsForEndOfFrame)
			{
				return false;
			}
			if (waitFor is WaitForSeconds)
			{
				return Time.time >= resumeTime;
			}
			if (waitFor is Coroutine other)
			{
				return other.done;
			}
			if (waitFor is AsyncOperation operation)
			{
				return operation.isDone;
			}
			return true;
		}

		// Runs the coroutine up to its next yield; a yielded enumerator runs nested until it ends.
		internal void Step()
		{
			while (!done)
			{
				if (stack.Count == 0 || owner == null)
				{
					done = true;
					break;
				}
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					done = true;
					break;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitFor = current;
				waitFrame = Time.frameCount;
				if (current is WaitForSeconds wait)
				{
					resumeTime = Time.time + wait.seconds;
				}
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float _seconds)
		{
			seconds = _seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Waits while keepWaiting is true; as an enumerator it is stepped like a nested coroutine.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current => null;

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
