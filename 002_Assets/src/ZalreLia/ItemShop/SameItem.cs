using System;
using System.Collections.Generic;

namespace ZalreLia.ItemShop
{
	/// <summary>
	/// Two shop items are the same item when they have the same id.
	/// </summary>
	public class SameItem : EqualityComparer<Item>
	{
		public override bool Equals(Item x, Item y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			return x.Id == y.Id;
		}

		public override int GetHashCode(Item item)
		{
			return item == null ? 0 : item.Id.GetHashCode();
		}
	}
}
