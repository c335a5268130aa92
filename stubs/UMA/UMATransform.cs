// Stands in for UMA's bone record: a bone of a slot's mesh, by name and the name of its parent bone (empty for one under the avatar's root).
namespace UMA
{
	public class UMATransform
	{
		public string name;
		public string parent;

		public UMATransform(string _name, string _parent)
		{
			name = _name;
			parent = _parent;
		}
	}
}
