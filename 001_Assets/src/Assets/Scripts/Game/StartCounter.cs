/*
 * Counts down from the seconds given to CounterStart and shows whole seconds; at zero it marks the
 * item store ready and deactivates itself.
 */
using UnityEngine;

public class StartCounter : MonoBehaviour {
	
	/// <summary>
	/// 99999 means not started; Update does nothing until CounterStart replaces it.
	/// </summary>
	float secondToGo = 99999;
	public MultiItemStore multiItemStore;
	public TextMesh counterText;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(secondToGo == 99999)
			return;
		secondToGo -= Time.deltaTime;
		// The cast truncates, so 2.7 seconds left shows "2".
		counterText.text = "" + (int)secondToGo;
		
		if(secondToGo <= 0)
		{
			multiItemStore.SetReady(true);
			gameObject.SetActiveRecursively(false);
		}
	}
	
	public void CounterStart(float sec)
	{
		secondToGo = sec;
	}
}
