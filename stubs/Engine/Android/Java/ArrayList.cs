// Stands in for Java's java.util.ArrayList, as the phone's plugins hand lists to the scripts.
using System.Collections.Generic;

namespace java.util {
    /// <summary>A Java list: size, get and add, as called through the Android bridge.</summary>
    public class ArrayList {
        private readonly List<object> items = new List<object>();

        public int size() { return items.Count; }
        public object get(int index) { return items[index]; }

        public bool add(object item) {
            items.Add(item);
            return true;
        }
    }
}
