// Stands in for Unity's engine: UnityScript's growing array, as KartPlayerControl uses it.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		private List<object> items = new List<object>();

		public object this[int index]
		{
			get { return items[index]; }
			set
			{
				while (items.Count <= index)
				{
					items.Add(null);
				}
				items[index] = value;
			}
		}
	}
}
