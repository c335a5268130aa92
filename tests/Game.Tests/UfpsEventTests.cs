using Xunit;

public class UfpsEventTests
{
	[Fact]
	public void TargetEventReachesItsRegisteredCallbackUntilUnregistered()
	{
		object target = new object();
		int received = 0;
		vp_TargetEvent<int>.Register(target, "Hit", (int _v) => received += _v);
		vp_TargetEvent<int>.Send(target, "Hit", 5);
		vp_TargetEvent<int>.Unregister(target);
		vp_TargetEvent<int>.Send(target, "Hit", 7);
		Assert.Equal(5, received);
	}
}
