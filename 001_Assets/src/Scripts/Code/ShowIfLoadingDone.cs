using UnityEngine;
using ZalreLia;
using IXNEBEX;



public class ShowIfLoadingDone : MonoBehaviour {

		public WaitLoading wl = WaitLoading.Wait1st;
		// Use this for initialization
		void Start () {
				

				
				
		}
		
		// Update is called once per frame
		void Update () {
				
				if (wl == WaitLoading.Wait1st) {
						if (GameManager.itemCollectionRefreshNeeded == false) {
								renderer.enabled = true;
						



						} else {

								renderer.enabled = false;

						}
				}
				
				
		}
}
