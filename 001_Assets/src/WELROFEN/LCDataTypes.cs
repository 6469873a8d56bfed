/*
 * Keeps int and float values in memory only in a transformed form. Each LCFloat or LCInt holds a
 * random key and the value mixed with that key by bitwise NOT and XOR, and it turns back into a
 * plain number on every implicit conversion. Creating one, by constructor or by implicit
 * conversion from a plain number, draws a fresh key and stores the transformed value; reading it
 * runs Decrypt with the same key. Arithmetic, comparison, Equals, GetHashCode and ToString all
 * work on the plain value, so callers use the structs like ordinary numbers while each result gets
 * a new key.
 */
using UnityEngine;

namespace WELROFEN
{
	public struct LCFloat
	{
		/// <summary>
		/// Key drawn from Random.value. A zero unionFloat marks a struct that never ran the
		/// constructor, such as default(LCFloat).
		/// </summary>
		private LCUnion securityKey;
		/// <summary>
		/// Only unionFloat is written here, and only unionFloat is read back by the float
		/// conversion.
		/// </summary>
		private LCUnion securityValue;

		public LCFloat(float normalValue)
		{
			securityKey = new LCUnion();
			securityValue = new LCUnion();

			// Random.value can return 0, so the loop redraws until unionFloat is nonzero. This
			// keeps the zero key free as the "not set up" marker that IsGeneraSecurityKey tests.
			while (securityKey.unionFloat == 0f)
			{
				securityKey.unionFloat = Random.value;
				securityKey.unionFloat2 = Random.value;
			}

			securityValue.unionFloat = Encrypt(normalValue, securityKey);
		}

		void GeneraSecurityKey()
		{
			while (securityKey.unionFloat == 0f)
			{
				securityKey.unionFloat = Random.value;
				securityKey.unionFloat2 = Random.value;
			}
		}

		bool IsGeneraSecurityKey()
		{
			return securityKey.unionFloat != 0f;
		}

		static float Encrypt(float normalValue, LCUnion securityKey)
		{
			LCUnion normalValue_Union	= new LCUnion();
			normalValue_Union.unionFloat= normalValue;
			// The value bits are XORed with the key and then inverted, and Decrypt undoes this by
			// inverting first and XORing second. In 4 bits, value 0101 with key 0011 gives ~(0110)
			// = 1001, and Decrypt gives ~1001 ^ 0011 = 0110 ^ 0011 = 0101.
			normalValue_Union.unionUInt	= ~(normalValue_Union.unionUInt ^ securityKey.unionUInt);
			// The second pair is inverted first and XORed second, the reverse order of the first
			// pair.
			normalValue_Union.unionUInt2= ~normalValue_Union.unionUInt2 ^ securityKey.unionUInt2;

			return normalValue_Union.unionFloat;
		}

		static float Decrypt(float encryptValue, LCUnion securityKey)
		{
			LCUnion encryptValue_Union	= new LCUnion();
			encryptValue_Union.unionFloat= encryptValue;
			// Inverse of the first Encrypt step: ~(~(u ^ k)) ^ k gives back u.
			encryptValue_Union.unionUInt= ~encryptValue_Union.unionUInt ^ securityKey.unionUInt;
			// Inverse of the second Encrypt step: ~((~u2 ^ k2) ^ k2) = ~~u2 = u2.
			encryptValue_Union.unionUInt2=~(encryptValue_Union.unionUInt2 ^ securityKey.unionUInt2);

			return encryptValue_Union.unionFloat;
		}

		public override string ToString()
		{
			return ((float)this).ToString();
		}

		public override bool Equals(System.Object obj)
		{
			// Values with different keys still compare equal when their decrypted numbers match,
			// since only the plain value is compared.
			if (!(obj is LCFloat)) return false;
			return ((float)this).Equals((float)(LCFloat)obj);
		}

		public override int GetHashCode()
		{
			// Hashing the plain value keeps GetHashCode consistent with Equals across different
			// keys.
			return ((float)this).GetHashCode();
		}

		public static implicit operator float(LCFloat lcValue)
		{
			// A zero key means the struct was never built through the constructor, such as a
			// default field or array element, and it reads as 0. The key drawn here lands on the
			// by-value copy lcValue and is not written back, so that struct reads as 0 on every
			// such read.
			if (!lcValue.IsGeneraSecurityKey())
			{
				lcValue.GeneraSecurityKey();
				return 0f;
			}
			return Decrypt(lcValue.securityValue.unionFloat, lcValue.securityKey);
		}

		public static implicit operator LCFloat(float normalValue)
		{
			return new LCFloat(normalValue);
		}

		public static LCFloat operator +(LCFloat lcValueA, LCFloat lcValueB)
		{
			// Both operands are decrypted and combined as plain floats, and the result gets a new
			// key; the operands themselves are not changed.
			return new LCFloat((float)lcValueA + (float)lcValueB);
		}

		public static LCFloat operator -(LCFloat lcValueA, LCFloat lcValueB)
		{
			return new LCFloat((float)lcValueA - (float)lcValueB);
		}

		public static LCFloat operator *(LCFloat lcValueA, LCFloat lcValueB)
		{
			return new LCFloat((float)lcValueA * (float)lcValueB);
		}

		public static LCFloat operator /(LCFloat lcValueA, LCFloat lcValueB)
		{
			// Float division follows IEEE rules, so dividing by zero yields infinity or NaN rather
			// than throwing.
			return new LCFloat((float)lcValueA / (float)lcValueB);
		}

		public static LCFloat operator ++(LCFloat lcValueA)
		{
			// ++ and -- return a new value under a fresh key; the language handles the prefix and
			// postfix forms.
			return new LCFloat((float)lcValueA + 1f);
		}

		public static LCFloat operator --(LCFloat lcValueA)
		{
			return new LCFloat((float)lcValueA - 1f);
		}

		/// <summary>
		/// Unlike Equals, which uses float.Equals, this uses ==. As a result, two NaN values are
		/// unequal here but equal through Equals.
		/// </summary>
		public static bool operator ==(LCFloat lcValueA, LCFloat lcValueB)
		{
			return (float)lcValueA == (float)lcValueB;
		}

		public static bool operator !=(LCFloat lcValueA, LCFloat lcValueB)
		{
			return (float)lcValueA != (float)lcValueB;
		}
	}

	/// <summary>
	/// Same scheme as LCFloat, but the value goes through unionInt, so Encrypt and Decrypt set and
	/// return the int view.
	/// </summary>
	public struct LCInt
	{
		private LCUnion securityKey;
		private LCUnion securityValue;
		
		public LCInt(int normalValue)
		{
			securityKey = new LCUnion();
			securityValue = new LCUnion();
			
			while (securityKey.unionFloat == 0f)
			{
				securityKey.unionFloat = Random.value;
				securityKey.unionFloat2 = Random.value;
			}
			
			securityValue.unionInt = Encrypt(normalValue, securityKey);
		}
		
		void GeneraSecurityKey()
		{
			while (securityKey.unionFloat == 0f)
			{
				securityKey.unionFloat = Random.value;
				securityKey.unionFloat2 = Random.value;
			}
		}
		
		bool IsGeneraSecurityKey()
		{
			return securityKey.unionFloat != 0f;
		}
		
		static int Encrypt(int normalValue, LCUnion securityKey)
		{
			LCUnion normalValue_Union	= new LCUnion();
			normalValue_Union.unionInt	= normalValue;
			normalValue_Union.unionUInt	= ~(normalValue_Union.unionUInt ^ securityKey.unionUInt);
			normalValue_Union.unionUInt2= ~normalValue_Union.unionUInt2 ^ securityKey.unionUInt2;
			
			return normalValue_Union.unionInt;
		}
		
		static int Decrypt(int encryptValue, LCUnion securityKey)
		{
			LCUnion encryptValue_Union	= new LCUnion();
			encryptValue_Union.unionInt	= encryptValue;
			encryptValue_Union.unionUInt= ~encryptValue_Union.unionUInt ^ securityKey.unionUInt;
			encryptValue_Union.unionUInt2=~(encryptValue_Union.unionUInt2 ^ securityKey.unionUInt2);
			
			return encryptValue_Union.unionInt;
		}
		
		public override string ToString()
		{
			return ((int)this).ToString();
		}
		
		public override bool Equals(System.Object obj)
		{
			if (!(obj is LCInt)) return false;
			// Compares decrypted ints, so keys do not affect equality.
			return (int)this == (int)(LCInt)obj;
		}
		
		public override int GetHashCode()
		{
			return ((int)this).GetHashCode();
		}
		
		public static implicit operator int(LCInt lcValue)
		{
			if (!lcValue.IsGeneraSecurityKey())
			{
				lcValue.GeneraSecurityKey();
				// Same zero-key rule as the float conversion: an LCInt that never ran the
				// constructor reads as 0.
				return 0;
			}
			return Decrypt(lcValue.securityValue.unionInt, lcValue.securityKey);
		}
		
		public static implicit operator LCInt(int normalValue)
		{
			return new LCInt(normalValue);
		}
		
		public static LCInt operator +(LCInt lcValueA, LCInt lcValueB)
		{
			// The sum wraps on overflow as unchecked int arithmetic does, unless the project
			// enables overflow checking, and is then stored under a new key.
			return new LCInt((int)lcValueA + (int)lcValueB);
		}
		
		public static LCInt operator -(LCInt lcValueA, LCInt lcValueB)
		{
			return new LCInt((int)lcValueA - (int)lcValueB);
		}
		
		public static LCInt operator *(LCInt lcValueA, LCInt lcValueB)
		{
			return new LCInt((int)lcValueA * (int)lcValueB);
		}
		
		public static LCInt operator /(LCInt lcValueA, LCInt lcValueB)
		{
			// Integer division truncates toward zero, so 7 / 2 gives 3 and -7 / 2 gives -3. A zero
			// divisor throws DivideByZeroException before any new key is drawn.
			return new LCInt((int)lcValueA / (int)lcValueB);
		}
		
		public static LCInt operator ++(LCInt lcValueA)
		{
			return new LCInt((int)lcValueA + 1);
		}
		
		public static LCInt operator --(LCInt lcValueA)
		{
			return new LCInt((int)lcValueA - 1);
		}
		
		public static bool operator ==(LCInt lcValueA, LCInt lcValueB)
		{
			return (int)lcValueA == (int)lcValueB;
		}
		
		public static bool operator !=(LCInt lcValueA, LCInt lcValueB)
		{
			return (int)lcValueA != (int)lcValueB;
		}
	}
}
