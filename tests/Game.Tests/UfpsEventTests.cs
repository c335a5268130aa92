using Xunit;

public class UfpsEventTests
{
	private int received;

	private void OnHit(int _amount)
	{
		received += _amount;
	}

	[Fact]
	public void TargetEventReachesItsRegisteredCallbackUntilUnregistered()
	{
		object target = new object();
		vp_TargetEvent<int>.Register(target, "Hit", OnHit);
		vp_TargetEvent<int>.Send(target, "Hit", 5);
		vp_TargetEvent<int>.Unregister(target);
		vp_TargetEvent<int>.Send(target, "Hit", 7);
		Assert.Equal(5, received);
	}
}
