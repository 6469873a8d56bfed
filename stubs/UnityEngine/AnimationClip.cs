// Stand-in for the Unity engine (UnityEngine): AnimationClip, an animation asset (a name, a length and a wrap mode; no curves).
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		/// <summary>
		/// Unity has no such constructor.
		/// </summary>
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		// Seconds that one play lasts; 0 unless the host gives one.
		public float length { get; private set; }

		public WrapMode wrapMode { get; set; }
	}
}
