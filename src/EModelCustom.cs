/// <summary>
/// Entity model that adds nothing to EModelBase and inherits all of its behaviour.
/// </summary>
public class EModelCustom : EModelBase
{

}
