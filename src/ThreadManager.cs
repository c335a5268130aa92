using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Starts named worker threads (listed in ActiveThreads while they run), single tasks on the
/// thread pool, and coroutines on a MonoBehaviour that lives across level loads.
/// </summary>
public class ThreadManager : MonoBehaviour
{
	public delegate void ThreadFunctionDelegate(ThreadInfo _threadInfo);

	public delegate void TaskFunctionDelegate(TaskInfo _taskInfo);

	public class ThreadInfo
	{
		public string name;

		public object parameter;

		public Thread thread;

		public ManualResetEvent evStopped = new ManualResetEvent(false);

		public void WaitForEnd()
		{
			evStopped.WaitOne();
		}
	}

	public class TaskInfo
	{
		public object parameter;

		// Set when the task has ended; only made when asked for.
		public ManualResetEvent evStopped;
	}

	// Set by the first use, which Utils.InitStatic makes on the main thread.
	public static Thread MainThreadRef = Thread.CurrentThread;

	public static ConcurrentDictionary<string, ThreadInfo> ActiveThreads = new ConcurrentDictionary<string, ThreadInfo>();

	private static ThreadManager instance;

	private static ThreadManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("ThreadManager");
				UnityEngine.Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<ThreadManager>();
			}
			return instance;
		}
	}

	public static ThreadInfo StartThread(string _name, ThreadFunctionDelegate _threadDelegate, System.Threading.ThreadPriority _priority, object _parameter, ThreadFunctionDelegate _exitDelegate)
	{
		ThreadInfo info = new ThreadInfo();
		info.name = _name;
		info.parameter = _parameter;
		info.thread = new Thread(() =>
		{
			try
			{
				_threadDelegate(info);
				_exitDelegate?.Invoke(info);
			}
			catch (Exception e)
			{
				Log.Error("Thread " + _name + " failed");
				Log.Exception(e);
			}
			finally
			{
				// Only this thread's entry: a later thread may have taken the name.
				ActiveThreads.TryRemove(new KeyValuePair<string, ThreadInfo>(_name, info));
				info.evStopped.Set();
			}
		});
		info.thread.Name = _name;
		info.thread.Priority = _priority;
		info.thread.IsBackground = true;
		ActiveThreads[_name] = info;
		info.thread.Start();
		return info;
	}

	public static TaskInfo AddSingleTask(TaskFunctionDelegate _taskDelegate, object _parameter = null, TaskFunctionDelegate _exitDelegate = null, bool _bEndEvent = false)
	{
		TaskInfo info = new TaskInfo();
		info.parameter = _parameter;
		if (_bEndEvent)
		{
			info.evStopped = new ManualResetEvent(false);
		}
		ThreadPool.QueueUserWorkItem((state) =>
		{
			try
			{
				_taskDelegate(info);
				_exitDelegate?.Invoke(info);
			}
			catch (Exception e)
			{
				Log.Exception(e);
			}
			finally
			{
				info.evStopped?.Set();
			}
		});
		return info;
	}

	/// <summary>
	/// The same as AddSingleTask, which may be called from any thread.
	/// </summary>
	public static TaskInfo AddSingleTaskSafe(TaskFunctionDelegate _taskDelegate, object _parameter = null)
	{
		return AddSingleTask(_taskDelegate, _parameter);
	}

	public static new Coroutine StartCoroutine(IEnumerator _routine)
	{
		return ((MonoBehaviour)Instance).StartCoroutine(_routine);
	}

	public static new void StopCoroutine(IEnumerator _routine)
	{
		((MonoBehaviour)Instance).StopCoroutine(_routine);
	}
}
