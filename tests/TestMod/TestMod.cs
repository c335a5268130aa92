/// <summary>
/// A mod that logs each game hook as it is called.
/// </summary>
public class TestMod : ModApiAbstract
{
	private bool bUpdated;

	public override void GameAwake()
	{
		Log.Out("TestMod: GameAwake");
	}

	public override void GameStartDone()
	{
		Log.Out("TestMod: GameStartDone");
	}

	public override void GameUpdate()
	{
		if (!bUpdated)
		{
			bUpdated = true;
			Log.Out("TestMod: GameUpdate");
		}
	}

	public override void GameShutdown()
	{
		Log.Out("TestMod: GameShutdown");
	}
}
