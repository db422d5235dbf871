// Stand-in for Photon's ExitGames.Client.Photon.Hashtable: a Dictionary<object, object> whose indexer gives null for a missing key.
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Object-keyed dictionary whose indexer gives null for a missing or null key.
    /// </summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(int capacity) : base(capacity) { }

        public new object this[object key]
        {
            get { object value; return key != null && TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", this.Select(p => "(" + p.Key.GetType().Name + ")" + p.Key + "=" + (p.Value == null ? "null" : "(" + p.Value.GetType().Name + ")" + p.Value))) + "}";
        }
    }
}
