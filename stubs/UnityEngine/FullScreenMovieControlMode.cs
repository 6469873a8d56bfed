// Stand-in for the Unity engine (UnityEngine): FullScreenMovieControlMode, the controls shown over a full-screen movie.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}
}
