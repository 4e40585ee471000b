// Stand-in for the UnityScript runtime that the scripts were ported from: UnityScript.Lang.Array and Boo.Lang.Hash.
namespace UnityScript.Lang
{
	public class Array : System.Collections.ArrayList
	{
		public Array(params object[] items) : base(items) { }
		public int length => Count;
	}
}

namespace Boo.Lang
{
	public class Hash : System.Collections.Hashtable { }
}
