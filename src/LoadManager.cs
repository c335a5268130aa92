/*
 * Runs queued content loads across frames and reports when grouped batches of them finish. Callers
 * make LoadGroups, which are children of the default group or of another group, and queue
 * resource, asset-bundle, file or coroutine tasks; each queued task adds one to its group's count
 * and to every ancestor's count. Update must be called once per frame after Init. It steps pending
 * tasks, and for finished ones it runs Complete (the caller's callback) and then lowers the
 * counts. On a dedicated server, QueueLoad loads synchronously and calls back at once instead of
 * queuing.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public static class LoadManager {
	public delegate void CompletionCallback();
	public delegate void FileLoadCallback(byte[] content);
	
	/// <summary>
	/// A node in a tree of counters, where a group is Pending while any task queued under it or
	/// under any of its descendants is unfinished.
	/// </summary>
	public class LoadGroup {
		internal LoadGroup parent;		
		internal int ref_count;

		internal LoadGroup(LoadGroup _parent) {
			parent = _parent;
			ref_count = 0;
		}
		
		public bool Pending { get { return 0 < ref_count; } }

		/// <summary>
		/// Walks up to the root so every ancestor counts the task too. For example, two loads in a
		/// child of the default group leave both groups at 2, and both stay Pending until both
		/// loads finish.
		/// </summary>
		internal void IncrementRef() {
			LoadGroup current = this;
			while (null != current) {
				current.ref_count ++;
				current = current.parent;
			}
		}
		
		internal void DecrementRef() {
			LoadGroup current = this;
			while (null != current) {
				current.ref_count --;
				current = current.parent;
			}
		}
	}
	
	public interface LoadTask {
		// Completion check
		bool Pending {get;}
		
		// Accessors
		LoadGroup Group {get;}
		
		// Blocking
		bool Load();
		void LoadSync();
		
		// Non-blocking
		void Update();
		
		// Completion/ Success branches
		void Complete();
	}
	
	internal class LoadResourceTask : LoadTask {
		private LoadGroup lg;
		private string ResourcePath;
		private ResourceRequest mRequest;
		private Action<UnityEngine.Object> Callback;
		public LoadResourceTask(LoadGroup _lg, string _assetPath, Action<UnityEngine.Object> _callback) {
			lg = _lg;
			ResourcePath = _assetPath;
			Callback = _callback;
		}
		
		/// <summary>
		/// A task whose Load has not run yet has no request, so it counts as not pending.
		/// </summary>
		public bool Pending {get {return null != mRequest && false == mRequest.isDone;}}
		public LoadGroup Group {get {return lg;}}
		
		public bool Load() {
			mRequest = Resources.LoadAsync(ResourcePath);
			return null != mRequest;
		}
		public void LoadSync() {
			UnityEngine.Object result = Resources.Load(ResourcePath);
			if(null != Callback) {
				Callback(result);	
			}
		}
		public void Update() {
			
		}
		public void Complete() {
			if (Pending) {
				throw new Exception("Callback attempted to dequeue a task still pending");
			}
			
            if(null != Callback) {
				// mRequest is null only when Load never ran or produced no request; the callback
				// still runs, with null.
				if(null != mRequest) {
					Callback(mRequest.asset);
				}
				else {
					Callback(null);
				}
			}
		}
	}
	
	internal class TaskCoroutine : LoadTask {
		IEnumerator mInner;
		LoadGroup mGroup;
		bool mDone;
		CompletionCallback Callback;
		public TaskCoroutine(LoadGroup _lg, IEnumerator _task, CompletionCallback _callback) {
			mInner = _task;
			mGroup = _lg;
			Callback = _callback;
		}
		
		public bool Pending {get {return !mDone;}}
		public LoadGroup Group {get {return mGroup;}}
		
		public bool Load() {
			return true;
		}
		public void LoadSync() {
			throw new Exception("TaskCoroutine does not support blocking Load");
		}
		public void Update() {			
			// Advances the enumerator one step per frame. For example, a coroutine with two yields
			// is stepped on frames 1 to 3, turns non-pending on frame 3, and has its callback run
			// on frame 4.
			mDone = !mInner.MoveNext();
		}
		public void Complete() {
			if(null != Callback) {
				Callback();
			}
		}
	}
	
	internal class LoadAssetBundleTask : LoadTask {
		private LoadGroup lg;
		private AssetBundle AssetBundle;
		private string AssetName;
		private AssetBundleRequest mRequest;
		private Action<UnityEngine.Object> Callback;
		public LoadAssetBundleTask(LoadGroup _lg, AssetBundle _bundle, string _asset_name, Action<UnityEngine.Object> _callback) {
			lg = _lg;
			AssetBundle = _bundle;
			AssetName = _asset_name;
			mRequest = null;
			Callback = _callback;
		}
		
		public bool Pending {get {return !mRequest.isDone;}}
		public LoadGroup Group {get {return lg;}}
		
		public bool Load() {
			mRequest = AssetBundle.LoadAssetAsync(AssetName);
			return null != mRequest;
		}
		public void LoadSync() {
			UnityEngine.Object asset = AssetBundle.LoadAsset(AssetName);
			if(null != Callback) {
				Callback(asset);	
			}
		}
		public void Update() {

		}
		public void Complete() {
			if (Pending) {
				throw new Exception("Callback attempted to dequeue a task still pending");
			}
			
			if(null != Callback) {
				if(null != mRequest) {
					Callback(mRequest.asset);
				}
				else {
					Callback(null);
				}
			}
		}
	}
	
	public class FileLoadTask : LoadTask {
		private LoadGroup lg;
		/// <summary>
		/// Volatile because ThreadedRead writes it from whatever thread ThreadManager runs it on,
		/// while Update reads it each frame.
		/// </summary>
		private volatile bool complete;
		private string FilePath;
		private FileLoadCallback Callback;
		private byte[] mContent;
		public FileLoadTask(LoadGroup _lg, string _path, FileLoadCallback _callback) {
			lg = _lg;
			FilePath = _path;
			Callback = _callback;
		}
		
		public bool Pending {get{return !complete;} }
		public LoadGroup Group {get { return lg; }}
		
		public bool Load() {
			// Returns right away without waiting, and the ThreadInfo is not kept, so the complete
			// flag is the task's only progress signal.
			ThreadManager.ThreadInfo ti = ThreadManager.StartThread ("FileLoad " + FilePath, new ThreadManager.ThreadFunctionDelegate (ThreadedRead), System.Threading.ThreadPriority.Normal, null, null);
			return true;
		}
		public void LoadSync() {
			try {
				// If the read fails, mContent stays null and the callback receives null.
				mContent = System.IO.File.ReadAllBytes(FilePath);
			} catch (System.Exception ex) {
				Log.Out("FileLoad error: " + ex.Message);
				Log.Out(ex.StackTrace);
			}
			
			if(null != Callback) {
				Callback(mContent);	
			}
		}
		public void Update() {
			
		}
		public void Complete() {
			if(true == complete) {
				if(null != Callback) {
					Callback(mContent);	
				}
			}
			else {
				throw new Exception("Callback attempted to dequeue a task still pending");
			}
		}
		private void ThreadedRead(ThreadManager.ThreadInfo _info) {
			try { 
				mContent = System.IO.File.ReadAllBytes(FilePath);
			}
			catch(Exception ex) {
				Log.Out("FileLoad error: " + ex.Message);
				Log.Out(ex.StackTrace);
			}
			// Set even when the read failed, so the task always leaves the queue. It is set last,
			// after mContent has been assigned.
			complete = true;
		}
	}
	
	private static LoadGroup DefaultGroup;
	/// <summary>
	/// Two lists that are swapped each frame. Queue takes new tasks, and QueueTemp holds the batch
	/// being processed.
	/// </summary>
	private static List<LoadTask> QueueTemp;
	private static List<LoadTask> Queue;
	
	public static bool Pending {get { return DefaultGroup.Pending;}}
	public static LoadGroup DefaultLoadGroup {get{return DefaultGroup;}}
	
	public static void Init() {
		DefaultGroup = new LoadGroup(null);
		QueueTemp = new List<LoadTask>();
		Queue = new List<LoadTask>();
	}
	
    public static void Update() {
		// After the swap, Queue is emptied and refilled with the still-pending tasks. Tasks queued
		// by callbacks during this loop also land in Queue and are handled next frame.
		SwapQueue();
		
		//PopTask each task off QueueTemp
		//PushTask each remaining task onto Queue
		
		Queue.Clear();
		
		for(int idx = 0; idx < QueueTemp.Count; idx++) {
			LoadTask task = QueueTemp[idx];
			// Pending is tested before Update, so a task that finishes inside Update completes on
			// the next frame.
			if(task.Pending) {
				task.Update();
				Queue.Add(task);
			}
			else {
				// Complete runs before the decrement, so a callback that checks its group still
				// sees this task counted.
				task.Complete();
				task.Group.DecrementRef();
			}
		}
    }

	/// <summary>
	/// Drops queued tasks without running their callbacks or lowering their groups' counts.
	/// </summary>
	public static void Destroy() {
		Queue.Clear();
		QueueTemp.Clear();
	}
	
	public static LoadGroup CreateGroup() {
		return new LoadGroup(DefaultGroup);
	}
	
	public static LoadGroup CreateGroup(LoadGroup _parent) {
		return new LoadGroup(_parent);
	}
	
	public static void LoadAsset(LoadGroup _lg, string _assetPath, Action<UnityEngine.Object> _callback) {
		LoadResourceTask task = new LoadResourceTask(_lg, _assetPath, _callback);
		QueueLoad(_lg, task);
    }
	
	public static void LoadAsset(LoadGroup _lg, AssetBundle _bundle, string _assetName, Action<UnityEngine.Object> _callback) {
		LoadAssetBundleTask task = new LoadAssetBundleTask(_lg, _bundle, _assetName, _callback);
		QueueLoad(_lg, task);
    }
	
	/// <summary>
	/// Adds the task straight to Queue and skips QueueLoad, so coroutines are stepped by Update on
	/// dedicated servers too.
	/// </summary>
	public static void AddTask(LoadGroup _lg, IEnumerator _task, CompletionCallback _callback) {
		_lg.IncrementRef();
		Queue.Add(new LoadManager.TaskCoroutine(_lg, _task, _callback));
	}
	
	public static void LoadFile(LoadGroup _lg, string _path, FileLoadCallback _callback) {
		FileLoadTask task = new FileLoadTask(_lg, _path, _callback);
		QueueLoad(_lg, task);
	}
	
	private static void QueueLoad(LoadGroup _lg, LoadTask _task) {
		if (GameManager.IsDedicatedServer) {
			//Dedicated server doesn't render so there will be no genuine async operations happening yet - perform blocking load
			_task.LoadSync();
		}
		else if (_task.Load()) {
			_lg.IncrementRef();
			Queue.Add(_task);
		}
		else {
			// When Load returns false, the task is neither queued nor counted, and its callback
			// runs at once.
			_task.Complete();
		}
	}
	
	private static void SwapQueue() {
		// Exchanges the two list references without copying any elements.
		List<LoadTask> Temp = Queue;
		Queue = QueueTemp;
		QueueTemp = Temp;
	}
}
