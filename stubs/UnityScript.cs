// Stand-in for the UnityScript runtime (UnityScript.Lang and Boo.Lang.Runtime) that manScript and
// setupScript call; no registry serves it.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    /// <summary>UnityScript's dynamic array.</summary>
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();
        public int length => items.Count;
        public object this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(object value) => items.Add(value);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public static class Extensions
    {
        public static int get_length(string s) => s.Length;
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) => int.Parse(value);
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;
        public static bool EqualityOperator(object lhs, object rhs) => Equals(lhs, rhs);
    }
}
