// State of a stage (StageManager, StageManagerTutorial, StageManagerMinigame).
public enum StageStatus
{
	/// <summary>
	/// Values are numbered from 0 in this order, so inserting a member shifts every later one.
	/// </summary>
	Void,
	VoidInput,
	Starting,
	Idle,
	Dragging,
	Popping,
	SpecialPopping,
	Pause,
	LastDance,
	WaitingForResponse,
	Finished
}

// What StartEndScreen.UpdateStartScreen reports while the start screen plays.
public enum SEScreenReturn
{
	/// <summary>
	/// Numbered from 0 in order; inserting a member shifts the later values.
	/// </summary>
	READY,
	GO,
	GOING,
	END
}
