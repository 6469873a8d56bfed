using UnityEngine;

public class PokeUserInfo : MonoBehaviour {
	public TextMesh username; 
	public TextMesh score; 
	public TextMesh ranking;
	public GameObject picture;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
