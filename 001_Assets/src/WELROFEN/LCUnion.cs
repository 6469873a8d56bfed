using System.Runtime.InteropServices;

namespace WELROFEN
{
	// Overlays the same 8 bytes: unionFloat/unionInt/unionUInt are the low 4 bytes of unionDouble,
	// unionFloat2/unionUInt2 the high 4 bytes.
	[StructLayout(LayoutKind.Explicit)]
	public struct LCUnion
	{
		[FieldOffset(0)]
		public double unionDouble;

		[FieldOffset(0)]
		public float unionFloat;

		[FieldOffset(4)]
		public float unionFloat2;

		[FieldOffset(0)]
		public int unionInt;

		[FieldOffset(0)]
		public uint unionUInt;

		[FieldOffset(4)]
		public uint unionUInt2;
	}
}
