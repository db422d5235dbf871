using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace TapsellSimpleJSON
{
    /// <summary>
    /// JSON Deserializer class
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// parsing json
        /// </summary>
        /// <param name="aJSON">json string</param>
        /// <returns>deserialized json</returns>
        public static JSONNode Parse(string aJSON)
        {
            // All parsing, including how null or malformed input is handled, is done by
            // JSONNode.Parse.
            return JSONNode.Parse(aJSON);
        }
    }
}
