using UnityEngine;

/// <summary>
/// The pet store's page list: how far it is scrolled (0 = first page, one page = -13.23).
/// </summary>
public class PetStore : MonoBehaviour
{
	public static float pageScrolled = 0f;
}
