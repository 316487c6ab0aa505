// Stand-in for the UnityScript and Boo runtime libraries that Unity 4 ships (UnityScript.Lang.Array,
// UnityBuiltins, Extensions, UnityRuntimeServices; Boo.Lang.Builtins and RuntimeServices): only
// what src calls, with UnityScript's meaning.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growing list of objects.</summary>
	public class Array : IEnumerable
	{
		ArrayList items = new ArrayList();
		public Array() { }
		/// <summary>As in UnityScript, one whole number gives that many empty entries.</summary>
		public Array(int length) { for (int i = 0; i < length; i++) items.Add(null); }
		public Array(params object[] values) { items.AddRange(values); }
		public Array(IEnumerable values) { foreach (object o in values) items.Add(o); }
		public static implicit operator Array(System.Array a) { return new Array((IEnumerable)a); }
		public int length { get { return items.Count; } set { while (items.Count < value) items.Add(null); if (items.Count > value) items.RemoveRange(value, items.Count - value); } }
		public int Count { get { return items.Count; } }
		public object this[int i]
		{
			get { return items[i]; }
			set { if (i >= items.Count) length = i + 1; items[i] = value; }
		}
		public int Push(object o) { items.Add(o); return items.Count; }
		public int Add(object o) { return Push(o); }
		public object Pop() { object o = items[items.Count - 1]; items.RemoveAt(items.Count - 1); return o; }
		public object Shift() { object o = items[0]; items.RemoveAt(0); return o; }
		public void RemoveAt(int i) { items.RemoveAt(i); }
		public void Remove(object o) { items.Remove(o); }
		public bool Contains(object o) { return items.Contains(o); }
		public void Clear() { items.Clear(); }
		public void Splice(int start, int count, params object[] insert)
		{
			items.RemoveRange(start, Math.Min(count, items.Count - start));
			items.InsertRange(start, insert);
		}
		public string Join(string separator) { return string.Join(separator, items.Cast<object>().Select(o => o == null ? "" : o.ToString())); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		public override string ToString() { return Join(","); }
	}

	public static class UnityBuiltins
	{
		/// <summary>The leading whole number of the text (0 when there is none), as UnityScript's parseInt.</summary>
		public static int parseInt(object value)
		{
			if (value is int) return (int)value;
			if (value is float) return (int)(float)value;
			if (value is double) return (int)(double)value;
			string s = value == null ? "" : value.ToString().Trim();
			int n = 0; while (n < s.Length && (char.IsDigit(s[n]) || (n == 0 && (s[n] == '-' || s[n] == '+')))) n++;
			int r; return int.TryParse(s.Substring(0, n), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : 0;
		}
		public static float parseFloat(object value)
		{
			if (value is float) return (float)value;
			if (value is int) return (int)value;
			float r; return float.TryParse(value == null ? "" : value.ToString().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : 0;
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object o) { return ((IEnumerable)o).GetEnumerator(); }
		/// <summary>Writes a loop variable back to its enumerator; nothing to do for the reference types src iterates.</summary>
		public static void Update(IEnumerator e, object value) { }
	}
}

namespace Boo.Lang
{
	public static class Builtins
	{
		public static string join(IEnumerable items, string separator) { return string.Join(separator, items.Cast<object>()); }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int UnboxInt32(object o) { return Convert.ToInt32(o, CultureInfo.InvariantCulture); }
		/// <summary>Equality of two boxed values as the language compares them: numbers by value, else Equals.</summary>
		public static bool EqualityOperator(object a, object b)
		{
			if (a == null || b == null) return a == b;
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
			return a.Equals(b);
		}
		static bool IsNumber(object o) { return o is int || o is float || o is double || o is long || o is short || o is byte; }
	}
}
