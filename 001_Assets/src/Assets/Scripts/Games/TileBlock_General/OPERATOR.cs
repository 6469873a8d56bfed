// Comparison or arithmetic of an in-game condition (INGAMECONTIDITIONINFO.conditionOperator).
public enum OPERATOR
{
	None,
	Equal,
	Abobe,
	Below,
	Lager,
	Smaller,
	Plus,
	Minus,
	Multiply,
	Divide
}
