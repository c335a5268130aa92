// Stands in for UMA's SlotDataAsset: a body part's name, its tags and the bones its mesh brings.
namespace UMA
{
	public class SlotDataAsset
	{
		public string slotName;
		public string[] tags = new string[0];
		public UMATransform[] umaBones = new UMATransform[0];

		public SlotDataAsset(string _slotName)
		{
			slotName = _slotName;
		}
	}
}
