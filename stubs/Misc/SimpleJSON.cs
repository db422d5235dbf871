// Stand-in for SimpleJSON's JSONNode (src holds only the JSON.Parse wrappers, in SimpleJSON and in Tapsell's copy): parses with Newtonsoft's JToken.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JToken token;
        protected JSONNode(JToken token) { this.token = token; }
        public static JSONNode Parse(string aJSON) { return new JSONNode(JToken.Parse(aJSON)); }
        public override string ToString() { return token.ToString(Newtonsoft.Json.Formatting.None); }
    }
}

namespace TapsellSimpleJSON
{
    public class JSONNode : SimpleJSON.JSONNode
    {
        JSONNode(JToken token) : base(token) { }
        public static new JSONNode Parse(string aJSON) { return new JSONNode(JToken.Parse(aJSON)); }
    }
}
