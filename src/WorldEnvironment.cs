/*
 * Keeps the sky in step with the world's clock when the time is set.
 */
public class WorldEnvironment
{
	private World world;

	public WorldEnvironment(World _world)
	{
		this.world = _world;
	}

	public void WorldTimeChanged()
	{
		SkyManager.SetGameTime((float)(this.world.worldTime % 24000uL) / 1000f);
		SkyManager.bUpdateSunMoonNow = true;
	}
}
