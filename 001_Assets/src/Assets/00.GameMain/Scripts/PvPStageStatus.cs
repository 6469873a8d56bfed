// State of a PvP stage (PvPStageManager).
public enum PvPStageStatus
{
	Void,
	VoidInput,
	Starting,
	Idle,
	Dragging,
	Popping,
	SpecialPopping,
	LastDance,
	Finished
}
