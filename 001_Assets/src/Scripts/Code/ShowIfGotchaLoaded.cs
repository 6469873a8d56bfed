using UnityEngine;
using ZalreLia;
using IXNEBEX;



public class ShowIfGotchaLoaded : MonoBehaviour {

		
		// Use this for initialization
		void Start () {
				
				renderer.enabled = false;

				
				
		}
		
		// Update is called once per frame
		void Update () {
				
				if (GameManager.itemCollectionRefreshNeeded == false) {
						renderer.enabled = true;
						Destroy (this);
				}
				
		}
}
