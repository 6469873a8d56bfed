/*
 * Keeps items sorted from highest to lowest priority, storing each item's priority at the same
 * index in a parallel list; both lists stay aligned only while changes go through these methods.
 */
using System.Collections.Generic;

public class OrderedList<T> : List<T>
{
	List<int> m_Priority = new List<int>();

	public OrderedList()
	{
	}

	public void Add(int priority, T newData)
	{
		// Inserts before the first lower priority, so ties keep arrival order: [5,3] plus 4 gives
		// [5,4,3].
		int index = 0;
		bool isInsert = false;
		for (int i = 0; i < m_Priority.Count; i++) {
			if (m_Priority[i] < priority) {
				index = i;
				isInsert = true;
				break;
			}
		}
		if(isInsert){
			m_Priority.Insert(index, priority);
			this.Insert(index, newData);
		}else{
			m_Priority.Add(priority);
			Add(newData);
		}
	}

	public int GetPriority(int index)
	{
		return m_Priority[index];
	}

	public void RemoveOrderedAt(int index)
	{
		m_Priority.RemoveAt(index);
		RemoveAt(index);
	}
	
	public void RemoveOrdered(T item)
	{
		int index = FindIndex((T otherItem) => {return otherItem.Equals(item);});
		if (index != -1) {
			RemoveOrderedAt(index);
		}
	}
		
	public void ClearAll()
	{
        m_Priority.Clear();
        Clear();
	}
}
