// Stand-in for the Boo runtime: Boo's + on the two values it gets, as the scripts compiled from
// UnityScript call it (text joined with a number or with text). Not Boo's code.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(object lhs, object rhs) => string.Concat(lhs, rhs);
	}
}
