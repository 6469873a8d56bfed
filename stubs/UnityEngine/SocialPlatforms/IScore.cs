// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): IScore, one leaderboard entry.
namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		long value { get; }
	}
}
