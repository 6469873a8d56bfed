// Stand-in for the UFT atlas tool's entry record (UFTAtlasEntryMetadata): one named sprite and its place in the atlas texture.
using UnityEngine;

public class UFTAtlasEntryMetadata
{
	public string name;
	public Rect uvRect;
}
