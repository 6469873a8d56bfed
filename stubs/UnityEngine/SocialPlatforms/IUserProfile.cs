// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): IUserProfile, a player of a game service.
namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
	}
}
