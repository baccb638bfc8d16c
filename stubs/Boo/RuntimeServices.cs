// Stand-in for the Boo runtime services that compiled UnityScript calls (Boo.Lang is not served).
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string left, string right) { return left + right; }

		public static string op_Addition(string left, object right) { return left + right; }

		public static string op_Addition(object left, string right) { return left + right; }

		/// <summary>Unity objects compare as the engine does: a destroyed one equals null.</summary>
		public static bool EqualityOperator(object left, object right)
		{
			if (left is UnityEngine.Object || right is UnityEngine.Object)
				return (left as UnityEngine.Object) == (right as UnityEngine.Object);
			return Equals(left, right);
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType);
		}
	}
}
