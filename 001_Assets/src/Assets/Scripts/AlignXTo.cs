// Horizontal alignment of UIAlign.
public enum AlignXTo
{
	/// <summary>
	/// The underlying values are Left 0, Center 1 and Right 2.
	/// </summary>
	Left,
	Center,
	Right
}
