using Xunit;

public class HiddenStringsTests
{
	[Fact]
	public void HiddenStringsComeBackAsTheirNumber()
	{
		Assert.Equal("226534", A.IT.CC(226534));
	}
}
