// Stand-in for the Ink runtime's InkList (Ink.Runtime): a list value of item names, never changed in place.
using System.Collections.Generic;

namespace Ink.Runtime
{
    public class InkList
    {
        internal readonly List<string> names;

        public InkList() { names = new List<string>(); }

        internal InkList(IEnumerable<string> itemNames) { names = new List<string>(itemNames); }

        public int Count { get { return names.Count; } }

        public bool ContainsItemNamed(string itemName) { return names.Contains(itemName); }

        /// <summary>The items of this list that the other list lacks.</summary>
        public InkList Without(InkList listToRemove)
        {
            return new InkList(names.FindAll(n => !listToRemove.names.Contains(n)));
        }

        /// <summary>The item names joined by ", ", e.g. "knife, lantern".</summary>
        public override string ToString() { return string.Join(", ", names); }
    }
}
