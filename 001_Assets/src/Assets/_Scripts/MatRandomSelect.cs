/*
 * Picks a random material from the list on wake, then removes itself.
 */
using UnityEngine;

public class MatRandomSelect : MonoBehaviour {

	[SerializeField] private Material[] matSequence;

	void Awake()
	{
		int rand = Random.Range(0, matSequence.Length);
		renderer.material = matSequence[rand];
		Destroy(this);
	}
}
