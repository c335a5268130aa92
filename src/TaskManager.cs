/*
 * Runs actions on worker threads through ThreadManager and queues their completion actions to run
 * on the main thread. Each task raises a counter on its group and on every ancestor group. It
 * lowers them after its execute action when there is no completion action, otherwise after that
 * completion action runs in Update. Pending reads these counters. Init must run before any other
 * call, and Update must be called regularly for completion actions to run.
 */
using System;
using System.Threading;

public class TaskManager
{
    public class TaskGroup
    {
        internal TaskGroup parent;
        internal int count;

        internal TaskGroup(TaskGroup _parent)
        {
            parent = _parent;
        }

        public Boolean Pending
        {
            get
            {
                // CompareExchange with equal values is an atomic read of count.
                return (0 != Interlocked.CompareExchange(ref count, 0, 0));
            }
        }
    }

    internal class UserData
    {
        internal TaskGroup group;
        internal Action execute;
        internal Action complete;

        internal UserData(TaskGroup _group, Action _execute, Action _complete)
        {
            group = _group;
            execute = _execute;
            complete = _complete;
        }
    }

    /// <summary>
    /// Root of every group chain; its count covers every task in a group chain that reaches it,
    /// since CreateGroup without a parent attaches to it.
    /// </summary>
    private static TaskGroup globalGroup;
    private static WorkBatch<UserData> callbackManager;

    public static bool Pending
    {
        get { return globalGroup.Pending; }
    }

    public static void Init()
    {
        globalGroup = new TaskGroup(null);
        callbackManager = new WorkBatch<UserData>();
    }

    /// <summary>
    /// Blocks until every task counted on the global group has finished, including its completion
    /// action.
    /// </summary>
    public static void Destroy()
    {
        WaitOnGroup(globalGroup);
    }

    private static void ExecuteCallback(UserData _data)
    {
        if (_data.complete != null)
        {
            _data.complete();
            DecrementGroupCounts(_data);
        }
    }

    public static void Update()
    {
        callbackManager.DoWork(ExecuteCallback);
    }

    public static TaskGroup CreateGroup()
    {
        return new TaskGroup(globalGroup);
    }

    public static TaskGroup CreateGroup(TaskGroup _parent)
    {
        return new TaskGroup(_parent);
    }

    public static void Schedule(Action _execute, Action _complete)
    {
        UserData data = new UserData(globalGroup, _execute, _complete);
        IncrementGroupCounts(data);
        ThreadManager.TaskInfo t = ThreadManager.AddSingleTask(Execute, data);
    }

    public static void Schedule(TaskGroup _group, Action _execute, Action _complete)
    {
        UserData data = new UserData(_group, _execute, _complete);
        IncrementGroupCounts(data);
        ThreadManager.TaskInfo t = ThreadManager.AddSingleTaskSafe(Execute, data);
    }

    public static void WaitOnGroup(TaskGroup _group)
    {
        if (!ThreadManager.MainThreadRef.Equals(System.Threading.Thread.CurrentThread))
        {
            throw new Exception("Calling WaitOnGroup from outside the main thread");
        }

        // Pumping Update inside the wait is required: tasks with completion actions keep their
        // counts until the callback runs here, so without it the loop would never end.
        Update();
        while (_group.Pending)
        {
            Thread.Sleep(1);
            Update();
        }
    }

    private static void Execute(ThreadManager.TaskInfo _task)
    {
        UserData userData = _task.parameter as UserData;
        try
        {
            userData.execute();
        }
        catch
        {
            DecrementGroupCounts(userData);
            throw;
        }
        if (userData.complete != null)
        {
            callbackManager.Add(userData);
        }
        else
        {
            DecrementGroupCounts(userData);
        }
    }
	
	static void IncrementGroupCounts(UserData _data)
	{
		TaskGroup currGroup = _data.group;
		while(currGroup != null)
		{
			// Example: a task in a group G made by CreateGroup() raises G.count and
			// globalGroup.count to 1 each.
			int temp = Interlocked.Increment(ref currGroup.count);
			currGroup = currGroup.parent;
		}
	}
	
	static void DecrementGroupCounts(UserData _data)
	{
		TaskGroup currGroup = _data.group;
		while(currGroup != null)
		{
			int temp = Interlocked.Decrement(ref currGroup.count);
			currGroup = currGroup.parent;
		}
	}
}
