// Stand-in for the Unity engine (UnityEngine): Handheld, phone-only calls (a movie is recorded as played and returns at once).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Handheld
	{
		// Paths of the movies played, in order.
		internal static readonly List<string> playedMovies = new List<string>();

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			playedMovies.Add(path);
			return true;
		}
	}
}
