// Stand-in for the Unity engine (UnityEngine): SystemLanguage, the device's language.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese,
		English,
		French,
		German,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Russian,
		Spanish,
		Unknown
	}
}
