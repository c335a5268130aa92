/*
 * Exercises the vp_ event system. Target events are registered on a target object and sent to it,
 * or sent upward from a child transform. Global return events yield the value of the last
 * registered callback. OnHit adds each amount it receives to the instance field received, and
 * xUnit builds a new instance for each test, so every test starts from 0.
 */
using UnityEngine;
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
		// Sent after unregistering, so the 7 never arrives and the total stays 5.
		vp_TargetEvent<int>.Send(target, "Hit", 7);
		Assert.Equal(5, received);
	}

	[Fact]
	public void TargetEventSentUpwardsReachesTheParentsCallback()
	{
		GameObject parent = new GameObject("Parent");
		GameObject child = new GameObject("Child");
		child.transform.parent = parent.transform;
		vp_TargetEvent<int>.Register(parent.transform, "Hit", OnHit);
		vp_TargetEvent<int>.SendUpwards(child.transform, "Hit", 3);
		vp_TargetEvent<int>.Unregister(parent.transform);
		Object.Destroy(parent);
		Assert.Equal(3, received);
	}

	[Fact]
	public void GlobalEventReturnsTheLastCallbacksValueAndMayRequireAListener()
	{
		vp_GlobalCallbackReturn<int, int, int, int> sum = (_a, _b, _c) => _a + _b + _c;
		vp_GlobalEventReturn<int, int, int, int>.Register("Sum", (_a, _b, _c) => 0);
		vp_GlobalEventReturn<int, int, int, int>.Register("Sum", sum);
		// Both callbacks are registered, and the 6 (1 + 2 + 3) comes from the later one, not the 0
		// of the first.
		Assert.Equal(6, vp_GlobalEventReturn<int, int, int, int>.Send("Sum", 1, 2, 3));
		// No callback is registered under "None", so the require-listener mode makes the send
		// throw.
		Assert.Throws<MissingReferenceException>(() => vp_GlobalEventReturn<int, int, int, int>.Send("None", 1, 2, 3, vp_GlobalEventMode.REQUIRE_LISTENER));
	}
}
