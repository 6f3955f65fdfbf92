// Stand-in for the UnityScript runtime (not available here): UnityScript.Lang.Array, the script language's growable array of objects.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		private readonly List<object> items;

		public Array(params object[] values)
		{
			items = new List<object>(values);
		}

		public int length
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public void Add(object value)
		{
			items.Add(value);
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}
	}
}
