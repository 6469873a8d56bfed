/*
 * Walks an ItemCollection by index through its indexer, starting before the first element at -1.
 * Current is null until the first successful MoveNext, and each MoveNext reads Count again.
 */
using System;
using System.Collections.Generic;

namespace ZalreLia.ItemShop
{
	public class ItemEnumerator : IEnumerator<Item>
	{
		int nIndex;
		ItemCollection collection;
		Item item;

		public ItemEnumerator (ItemCollection collection)
		{
			this.collection = collection;
			nIndex = -1;
			this.item = null;
		}

		public bool MoveNext ()
		{
			nIndex++;
			if(nIndex >= collection.Count)
				return false;
			else
				item = collection [nIndex];

			return true;
		}

		public void Reset ()
		{
			nIndex = -1;
		}

		void IDisposable.Dispose ()
		{
		}

		public Item Current {
			get {
				return item;
			}
		}

		object System.Collections.IEnumerator.Current {
			get {
				return Current;
			}
		}
	}
}
