// Stand-in for the Unity engine (UnityEngine): AudioClip, a sound asset (a name and a length; no samples).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>
		/// Unity gives AudioClip no public constructor and makes clips through AudioClip.Create.
		/// </summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		// Seconds; a loaded placeholder has no samples, so 0 unless the host gives one.
		public float length { get; private set; }
	}
}
