/*
 * Each click moves to the next tutorial material and hides the next arrow on the last page. A
 * click past the last page destroys the window.
 */
using UnityEngine;

public class TutorialWindowPvP : PandaUIButton 
{
	[SerializeField]
	private Material [] tutorialArray;
	[SerializeField]
	private Renderer tutorialRenderer;
	private int tutorialIndex;
	[SerializeField] 
	private GameObject arrowNext;
	
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		tutorialRenderer.material = tutorialArray[tutorialIndex];
	}
	
	protected override void ButtonClicked()
	{
		tutorialIndex++;
		
		// With three materials, the click to index 2 hides the arrow, and the click to index 3
		// destroys the object before any material lookup.
		if (tutorialIndex+1 == tutorialArray.Length)
		{
			arrowNext.renderer.enabled = false;
		}
		else 
		{
			arrowNext.renderer.enabled = true;			
		}
		
		if(tutorialIndex >= tutorialArray.Length)
		{
			Destroy(this.gameObject);
			return;
		}
		tutorialRenderer.material = tutorialArray[tutorialIndex];
	}
}
