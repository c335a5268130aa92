/// <summary>
/// An empty class that declares no members, holds no state and does nothing.
/// </summary>
public class WeatherSurvivalParametersFromXml
{
	
}
