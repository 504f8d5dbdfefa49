// Stand-in for the Boo language runtime (Boo.Lang.Runtime) that decompiled UnityScript calls.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) => (lhs ?? "") + (rhs ?? "");
		public static string op_Addition(string lhs, object rhs) => (lhs ?? "") + (rhs?.ToString() ?? "");

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object a) return rhs is UnityEngine.Object b ? a == b : rhs == null && !a;
			if (rhs is UnityEngine.Object) return EqualityOperator(rhs, lhs);
			return lhs == null ? rhs == null : lhs.Equals(rhs);
		}
	}
}
