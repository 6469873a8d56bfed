// Stand-in for the Unity engine (UnityEngine): Font, a font asset (name only; no glyphs).
namespace UnityEngine
{
	public sealed class Font : Object
	{
		public Font()
		{
		}
	}
}
