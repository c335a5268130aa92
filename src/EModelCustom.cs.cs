public class EModelCustom : EModelBase
{

}
