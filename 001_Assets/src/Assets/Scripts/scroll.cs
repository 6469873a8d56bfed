using UnityEngine;

public class scroll : MonoBehaviour {
	private float speed = 0.4f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
