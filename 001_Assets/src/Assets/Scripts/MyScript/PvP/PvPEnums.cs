// PvP items. A multi item's id (1..5) is its EITEM_TYPE + 1 (PvPItemSetter); the names are
// also sent by name (Enum.Parse in PvPComponentCreator).
public enum EITEM_TYPE
{
	HPUp = 0,
	AttackUp = 1,
	FeverUp = 2,
	Stone = 3,
	Smoke = 4
}

// The effect that a PvP player is showing.
public enum EPVP_CURRENT_EFFECT
{
	None,
	Attack,
	Damage,
	Fever,
	End,
	Result
}

// Comment shown after a PvP attack (index of its picture in PvPComment).
public enum ESCORE_COMMENT
{
	Good,
	Greate,
	Perfect
}

// The letters that fly in a PvP attack, in their order (PvPAttackEffect counts through them).
public enum EDISCO
{
	D,
	I,
	S,
	C,
	O
}

public enum EUSER_TYPE
{
	User,
	AI
}

public enum EMATCH_TYPE
{
	WithUser,
	WithAI
}

// State of the AI player that the PvP server runs.
public enum EAI_STATUS
{
	Idle,
	Busy,
	Done
}

// Animation of a pet in PvP screens.
public enum PetMotion
{
	Idle,
	Run,
	Dance
}
