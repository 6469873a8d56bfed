// Stand-in for the uLink networking library: BitStream, the values written by the instantiating side, read back in order.
using System;
using System.Globalization;

namespace uLink
{
	public class BitStream
	{
		private readonly object[] m_Values;
		private int m_Next;

		internal BitStream(object[] values)
		{
			m_Values = values;
		}

		public T Read<T>()
		{
			if (m_Next >= m_Values.Length)
				throw new InvalidOperationException("BitStream: read past the " + m_Values.Length + " value(s) written");
			object value = m_Values[m_Next++];
			if (value is T)
				return (T)value;
			Type type = typeof(T);
			if (value == null)
			{
				if (type.IsValueType)
					throw new InvalidCastException("BitStream: read " + type.Name + " where null was written");
				return default(T);
			}
			if (type.IsEnum)
				return (T)(value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value));
			return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
