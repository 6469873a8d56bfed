using UnityEngine;

public class PrintSingleGoalNumber : MonoBehaviour {
	[SerializeField] UINumberPrinter numberPrinter;
	int targetPoint;
	
	// Use this for initialization
	void Awake () {
		targetPoint = int.Parse(PandaUITextMesh.GetServerText(10000))/10000;
		gameObject.SetActiveRecursively(false);
    }
	
	// Update is called once per frame
	void Update ()
	{
		if(gameObject.active == true && numberPrinter.numberToBePrinted != targetPoint)
		{
			numberPrinter.PrintNumber(targetPoint);
		}
	}
}
