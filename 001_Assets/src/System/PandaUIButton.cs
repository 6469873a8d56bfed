/*
 * Base class for mouse-driven buttons: on press it raycasts, remembers whether this button was hit
 * and scales it up, and on release it fires ButtonClicked after the optional sound and loading
 * screens. Subclasses supply ButtonClicked; ExecButtonClicked fires it without input.
 */
using UnityEngine;


public abstract class PandaUIButton : MonoBehaviour
{
	public GameObject loadingScreen;
	
	public bool loadingScreenOn;
	public bool shotLoadingScreenOn;
	public bool clickAnimation 							= true;
	public bool clickingSound							= true;
	
	protected abstract void ButtonClicked();
	
	private bool mouseDown;
	
	//크기 조정용 스케일
	public Vector3 StartScale;
	private Vector3 EndScale;
	
	private Vector3 downPos;
	
	float time;
	
	/// <summary>
	/// Static, so while true every button's Update returns at once.
	/// </summary>
	static bool isClick = false;
	
	//--------------------------------------------------
	protected PandaUIButton()
	{} 
	
	protected virtual void Start()
	{
		StartScale 								= transform.localScale;
		
		EndScale								= transform.localScale * 1.2f;
		
		mouseDown = false;
	}

	protected virtual void Update()
	{	
		if( isClick) 
		return;
		
		// Release is handled before press in the same frame, and any release anywhere restores
		// StartScale on each animated button.
		if( Input.GetMouseButtonUp(0))
		{
			if( clickAnimation)
			transform.localScale 	= StartScale; //원래 크기로 돌려놓기
			
			// A move of exactly 50 pixels still counts as a click; a press at (100,100) and
			// release at (130,140) are 50 apart.
			if( Vector3.Distance( downPos, Input.mousePosition) > 50 || !mouseDown) // If clicked button is not this button, return;
			{
				mouseDown = false;
				return;
			}
			
			if( clickingSound)
			PlayClickSound();
			
			if(loadingScreenOn)
				LoadingScreenOn();
			if(shotLoadingScreenOn)
				ShotLoadingScreenOn();
			
			ButtonClicked();

			mouseDown = false;
		}
		
		if( Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			LayerMask UI = LayerMask.NameToLayer("UI");
			LayerMask in_UI = LayerMask.NameToLayer("IngameUI");
			if(Physics.Raycast(ray, out hit, 10000) && hit.transform == transform)
			{
				mouseDown = true;
				
				downPos = Input.mousePosition;
				
				if( clickAnimation)
				transform.localScale	= EndScale;	//버튼을 누르면
			}
		}
	}
	
	protected virtual void PlayClickSound()
	{
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().PlaySoundFile( "Menu_Btn_select_default");
		}
	}
	
	protected virtual void LoadingScreenOn()
	{
		GameManager.LoadingScreenOn( -20);
	}
	
	protected virtual void ShotLoadingScreenOn()
	{
		GameManager.ShotLoadingScreenOn( true, -20);
	}
	
	public virtual void ExecButtonClicked()
	{
		ButtonClicked();
	}
}
