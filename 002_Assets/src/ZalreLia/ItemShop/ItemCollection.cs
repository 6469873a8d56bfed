/*
 * Keeps a list of Item objects behind the ICollection<Item> interface, built from or written to a
 * dictionary whose "item" key holds a list of item dictionaries. Add ignores an item already
 * present by reference, and Remove deletes the first element a SameItem comparison matches.
 * Lookups by name or id return the first match or null, and enumeration goes through
 * ItemEnumerator by index.
 */
using System;
using System.Collections.Generic;
using ZalreLia.Utilities;

namespace ZalreLia.ItemShop
{
	public class ItemCollection : ICollection<Item>
	{
		public ItemCollection ()
		{
			m_itemList = new List<Item> ();
		}

		/// <summary>
		/// "item" must be a List&lt;object&gt; of dictionaries. Each entry goes through Item's
		/// checking constructor, so one bad entry throws. Entries are appended directly, so
		/// duplicates are kept.
		/// </summary>
		public ItemCollection (Dictionary<string, object> itemDataDictionary)
		{
			m_itemList = new List<Item> ();

			foreach (object dictionaryTemp in (List<object>)itemDataDictionary["item"]) {
				m_itemList.Add (new Item((Dictionary<string, object>)dictionaryTemp));
			}
		}

		List<Item> m_itemList;

		public IEnumerator<Item> GetEnumerator ()
		{
			return new ItemEnumerator(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
		{
			return new ItemEnumerator(this);
		}	

		public Item this[int index] {
			set
			{
				this.m_itemList[index] = value;
			}
			get
			{
				return this.m_itemList[index];
			}
		}

		#region ICollection implementation

		/// <summary>
		/// Uses Item.Equals, which is reference equality, and scans the whole list before
		/// returning.
		/// </summary>
		public bool Contains(Item item)
		{
			bool exists = false;

			foreach (Item product in this.m_itemList)
			{
				if(product.Equals(item))
				{
					exists = true;
				}
			}

			return exists;
		}

		public bool Contains(Item item, EqualityComparer<Item> comp)
		{
			bool exists = false;

			foreach (Item product in this.m_itemList)
			{
				if(comp.Equals(product, item))
				{
					exists = true;
				}
			}

			return exists;
		}

		public void Add (Item item)
		{
			if(!this.Contains(item))
			{
				this.m_itemList.Add(item);
			}
		}

		public void Clear ()
		{
			this.m_itemList.Clear();
		}

		public void CopyTo (Item[] array, int arrayIndex)
		{
			for (int i = 0; i < this.m_itemList.Count; i++)
			{
				array[arrayIndex + i] = this.m_itemList[i];
			}
		}

		public int Count {
			get {
				return this.m_itemList.Count;
			}
		}

		/// <summary>
		/// Never assigned here, so IsReadOnly reports false.
		/// </summary>
		bool m_IsReadOnly;
		public bool IsReadOnly {
			get {
				return this.m_IsReadOnly;
			}
		}

		/// <summary>
		/// Builds a SameItem for each index and removes only the first element it reports equal;
		/// returns false when none matches.
		/// </summary>
		public bool Remove (Item item)
		{
			bool result = false;

			for (int i = 0; i < this.m_itemList.Count; i++)
			{
				Item tempItem = this.m_itemList[i];
				SameItem sameItem = new SameItem();

				bool comaparison = sameItem.Equals(tempItem, item);
				if(comaparison) 
				{
					this.m_itemList.RemoveAt(i);
					result = true;
					break;
				}
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Uses ordinal, case-sensitive string.Equals, so "Sword" does not match "sword".
		/// </summary>
		public Item GetItem (string itemName)
		{
			for (int i = 0; i < m_itemList.Count; i++)
			{
				if(m_itemList[i].Name.Equals(itemName))
				{
					return m_itemList[i];
				}
			}

			return null;
		}	

		public Item GetItem (int itemId)
		{
			for (int i = 0; i < m_itemList.Count; i++)
			{
				if(m_itemList[i].Id.Equals(itemId))
				{
					return m_itemList[i];
				}
			}

			return null;
		}	

		/// <summary>
		/// Produces the {"item": [...]} shape that the dictionary constructor reads back.
		/// </summary>
		public Dictionary<string, object> ToDictionary () {
			Dictionary<string, object> dictionary = new Dictionary<string, object> ();

			List<object> items = new List<object> ();
			for (int i = 0; i < this.m_itemList.Count; i++) {
				items.Add (m_itemList [i].ToDictionary ());
			}

			dictionary.Add ("item", items);

			return dictionary;
		}

		public string ToJsonString () {
			Dictionary<string, object> dictionary = ToDictionary ();

			return Json.Serialize (dictionary);
		}
	}
}
