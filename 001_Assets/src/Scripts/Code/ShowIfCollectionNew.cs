/*
 * Renderer is visible exactly while the static newCollectionGot flag is set, checked each frame.
 */
using UnityEngine;
using ZalreLia;
using IXNEBEX;



public class ShowIfCollectionNew : MonoBehaviour {
			public static bool newCollectionGot = false;
		
		void Update () {
					
					if (newCollectionGot) {
							renderer.enabled = true;
						
					}
						else {
							renderer.enabled = false;
							}
				
			}
		
	}
