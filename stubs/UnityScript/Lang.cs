// Stand-in for the UnityScript runtime pieces the scripts use: the dynamic Array and parseFloat.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public void Add(object value) { items.Add(value); }

		public void Clear() { items.Clear(); }

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public static class UnityBuiltins
	{
		/// <summary>The number the text starts with, in the current culture; NaN when there is none.</summary>
		public static float parseFloat(string value)
		{
			return float.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out float result) ? result : float.NaN;
		}
	}
}
