// Stand-in for the UFT atlas tool's atlas asset (UFTAtlasMetadata): the list of sprites in one atlas texture.
using UnityEngine;

public class UFTAtlasMetadata : MonoBehaviour
{
	public UFTAtlasEntryMetadata[] entries = new UFTAtlasEntryMetadata[0];
}
