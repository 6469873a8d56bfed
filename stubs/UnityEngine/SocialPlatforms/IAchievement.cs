// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): IAchievement, one achievement's progress.
namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
	}
}
