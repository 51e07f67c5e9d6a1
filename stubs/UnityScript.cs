// Stand-in for the UnityScript runtime's dynamic array (UnityScript.Lang.Array) that setupScript keeps its
// street pieces and runners in; no registry serves it.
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
}
