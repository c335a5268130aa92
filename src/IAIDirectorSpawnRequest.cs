/// <summary>
/// A queued AI director spawn. The queue can change its priority, bucket and reallocation flag, but
/// the entity and creation time are read-only, and Cancel withdraws the request.
/// </summary>
public interface IAIDirectorSpawnRequest
{
	int Priority
	{
		get;
		set;
	}

	int BucketId
	{
		get;
		set;
	}

	bool CanReallocate
	{
		get;
		set;
	}

	EntityAlive Entity
	{
		get;
	}

	double CreateTime
	{
		get;
	}

	void Cancel();
}
