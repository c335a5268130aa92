using System.Collections.Generic;

/// <summary>
/// An entity's AI tasks by priority. Each tick running tasks that no longer Continue are reset,
/// idle tasks that may run beside the running ones (or push out ones of lower priority sharing a
/// mutex bit) and CanExecute are started, and every running task is updated.
/// </summary>
public class EAITaskList
{
	private List<EAITaskEntry> tasks = new List<EAITaskEntry>();

	private List<EAITaskEntry> executingTasks = new List<EAITaskEntry>();

	public List<EAITaskEntry> Tasks
	{
		get
		{
			return tasks;
		}
	}

	public void AddTask(int _priority, EAIBase _task)
	{
		tasks.Add(new EAITaskEntry(_priority, _task, tasks.Count));
	}

	public List<EAITaskEntry> GetExecutingTasks()
	{
		return executingTasks;
	}

	public void OnUpdateTasks()
	{
		for (int i = 0; i < tasks.Count; i++)
		{
			EAITaskEntry entry = tasks[i];
			if (executingTasks.Contains(entry))
			{
				if (entry.action.Continue())
				{
					continue;
				}
				entry.action.Reset();
				executingTasks.Remove(entry);
			}
			if (canStart(entry) && entry.action.CanExecute())
			{
				for (int j = executingTasks.Count - 1; j >= 0; j--)
				{
					if ((executingTasks[j].action.MutexBits & entry.action.MutexBits) != 0)
					{
						executingTasks[j].action.Reset();
						executingTasks.RemoveAt(j);
					}
				}
				entry.action.Start();
				executingTasks.Add(entry);
			}
		}
		for (int i = 0; i < executingTasks.Count; i++)
		{
			executingTasks[i].action.Update();
		}
	}

	/// <summary>
	/// A task may start when every running task sharing a mutex bit with it has a larger
	/// priority number.
	/// </summary>
	private bool canStart(EAITaskEntry _entry)
	{
		for (int i = 0; i < executingTasks.Count; i++)
		{
			EAITaskEntry running = executingTasks[i];
			if ((running.action.MutexBits & _entry.action.MutexBits) != 0 && running.priority <= _entry.priority)
			{
				return false;
			}
		}
		return true;
	}
}
