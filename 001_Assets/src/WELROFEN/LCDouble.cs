/*
 * Holds a double only in encoded form. The constructor picks a random non-zero key, and every read
 * goes through the implicit double conversion, which decodes with that key. The arithmetic and
 * comparison operators decode both operands and work on plain doubles. Each arithmetic result is
 * encoded again under a fresh key.
 */
namespace WELROFEN
{
	public struct LCDouble
	{
		/// <summary>
		/// A unionFloat of 0 marks a key that was never generated.
		/// </summary>
		private LCUnion securityKey;

		private LCUnion securityValue;



		public LCDouble(double normalValue)
		{
			this.securityKey = new LCUnion();
			this.securityValue = new LCUnion();

			// Loops until unionFloat is non-zero, because Random.value can return 0 and zero is
			// the unkeyed marker.
			while (this.securityKey.unionFloat == 0)
			{
				this.securityKey.unionFloat = UnityEngine.Random.value;
				this.securityKey.unionFloat2 = UnityEngine.Random.value;
			}
			this.securityValue.unionDouble = Encrypt(normalValue, this.securityKey);
		}



		/// <summary>
		/// securityKeyを自動生成する
		/// </summary>
		private void GeneraSecurityKey()
		{
			while (this.securityKey.unionFloat == 0)
			{
				this.securityKey.unionFloat = UnityEngine.Random.value;
				this.securityKey.unionFloat2 = UnityEngine.Random.value;
			}
		}

		/// <summary>
		/// securityKeyを自動生成していない場合、falseを認証したらtrue
		/// </summary>
		private bool IsGeneraSecurityKey()
		{
			return this.securityKey.unionFloat != 0;
		}



		private static double Encrypt(double normalValue, LCUnion securityKey)
		{
			LCUnion encrypt = new LCUnion();

			encrypt.unionDouble = normalValue;
			// Each 32-bit word becomes NOT(value XOR key). For example, word 0x0F with key 0x03
			// gives ~0x0C = 0xFFFFFFF3, and Decrypt turns it back into 0x0F.
			encrypt.unionUInt = ~(encrypt.unionUInt ^ securityKey.unionUInt);
			encrypt.unionUInt2 = ~(encrypt.unionUInt2 ^ securityKey.unionUInt2);

			return encrypt.unionDouble;
		}

		private static double Decrypt(double encryptValue, LCUnion securityKey)
		{
			LCUnion decrypt = new LCUnion();

			decrypt.unionDouble = encryptValue;
			// ~x ^ k equals ~(x ^ k), so both words are undone the same way.
			decrypt.unionUInt = ~decrypt.unionUInt ^ securityKey.unionUInt;
			decrypt.unionUInt2 = ~(decrypt.unionUInt2 ^ securityKey.unionUInt2);

			return decrypt.unionDouble;
		}



		public override string ToString()
		{
			return ((double)this).ToString();
		}

		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}



		public static implicit operator double(LCDouble lcValue)
		{
			// 旧形式のデータ対応
			if (lcValue.IsGeneraSecurityKey() == false)
			{
				lcValue.GeneraSecurityKey();
				return 0;
			}

			return Decrypt(lcValue.securityValue.unionDouble, lcValue.securityKey);
		}

		public static implicit operator LCDouble(double normalValue)
		{
			return new LCDouble(normalValue);
		}



		public static LCDouble operator +(LCDouble lcValueA, LCDouble lcValueB)
		{
			return new LCDouble((double)lcValueA + (double)lcValueB);
		}

		public static LCDouble operator -(LCDouble lcValueA, LCDouble lcValueB)
		{
			return new LCDouble((double)lcValueA - (double)lcValueB);
		}

		public static LCDouble operator *(LCDouble lcValueA, LCDouble lcValueB)
		{
			return new LCDouble((double)lcValueA * (double)lcValueB);
		}

		public static LCDouble operator /(LCDouble lcValueA, LCDouble lcValueB)
		{
			// This follows double rules, so dividing by a zero value gives infinity or NaN instead
			// of throwing.
			return new LCDouble((double)lcValueA / (double)lcValueB);
		}

		public static LCDouble operator ++(LCDouble lcValueA)
		{
			return new LCDouble((double)lcValueA + 1);
		}

		public static LCDouble operator --(LCDouble lcValueA)
		{
			return new LCDouble((double)lcValueA - 1);
		}



		public static bool operator ==(LCDouble lcValueA, LCDouble lcValueB)
		{
			// Compares the decoded numbers, so instances with different keys but the same value
			// are equal.
			return (double)lcValueA == (double)lcValueB;
		}

		public static bool operator !=(LCDouble lcValueA, LCDouble lcValueB)
		{
			return (double)lcValueA != (double)lcValueB;
		}
	}
}
