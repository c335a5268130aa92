// Stands in for UMA's UMADynamicAvatar: the avatar component added to each character's object.
namespace UMA
{
	public class UMADynamicAvatar : UMAAvatarBase
	{
	}
}
