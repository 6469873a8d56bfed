// Stand-in for the uLink networking library: BitStream, the values written by the instantiating side, read back in order.
using System;

namespace uLink
{
	public class BitStream
	{
		private readonly object[] m_Values;
		private int m_Next;

		// The values as the wire carries them (Wire.Write).
		internal BitStream(object[] values)
		{
			m_Values = values;
		}

		public T Read<T>()
		{
			if (m_Next >= m_Values.Length)
				throw new InvalidOperationException("BitStream: read past the " + m_Values.Length + " value(s) written");
			return (T)Wire.Read(m_Values[m_Next++], typeof(T));
		}
	}
}
