// Effect kinds of LCEffectorEXC.
public enum EffectTypeEX
{
	Move
}
