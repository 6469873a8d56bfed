namespace IXNEBEX
{
	/// <summary>
	/// Puzzle play counts kept while the game runs.
	/// </summary>
	public class PuzzleManager
	{
		/// <summary>
		/// Only static members are used; no instance is made.
		/// </summary>
		private PuzzleManager() { }

		/// <summary>
		/// Normal games finished since the game was started (Server.Offline.Puzzle.CompleteOriginalMode counts them).
		/// </summary>
		public static int playCountInThisGame = 0;
	}
}
