// Stand-in for the UnityScript runtime (UnityScript.Lang): its dynamic Array and parseInt.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public Array() { }
		public Array(params object[] items) { this.items.AddRange(items); }
		public Array(IEnumerable items) { foreach (object o in items) this.items.Add(o); }
		public static implicit operator Array(System.Array a) => new Array((IEnumerable)a);

		public int length => items.Count;
		public object this[int index] { get => items[index]; set => items[index] = value; }
		public void Add(object value) => items.Add(value);
		public int Push(object value) { items.Add(value); return items.Count; }
		public object Pop() { object last = items[items.Count - 1]; items.RemoveAt(items.Count - 1); return last; }
		public object Shift() { object first = items[0]; items.RemoveAt(0); return first; }
		public int Unshift(object value, params object[] more)
		{
			items.InsertRange(0, more);
			items.Insert(0, value);
			return items.Count;
		}
		public void RemoveAt(int index) => items.RemoveAt(index);
		public Array Concat(IEnumerable more)
		{
			var result = new Array((IEnumerable)items);
			if (more != null) foreach (object o in more) result.items.Add(o);
			return result;
		}
		public void Reverse() => items.Reverse();
		public void Sort(Comparison<object> comparison) => items.Sort(comparison);
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
			return result;
		}
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.TryParse(value?.Trim(), out int i) ? i : (int)(parseFloat(value));
		public static float parseFloat(string value) => float.TryParse(value?.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : 0;
	}
}
