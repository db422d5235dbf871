/*
 * Holds the formation catalogue as static state. Intialize parses an embedded JSON table into a
 * dictionary keyed by formation id and builds a list from its values. GetFormation looks up the
 * positional layout for one id, and SaveFormationsList writes the dictionary back out as JSON.
 * Both collections stay null until Intialize runs, so it must be called before any lookup or save.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

public static class FormationsList
{
    /// <summary>
    /// Maps formation id to its data. Only Intialize fills it, and each call replaces it with a
    /// newly parsed dictionary.
    /// </summary>
    public static Dictionary<int, FormationData> Formations;
    /// <summary>
    /// Built from Formations.Values by ToDynList during Intialize and rebuilt only there.
    /// </summary>
    public static List<FormationData> formationsList;

    /// <summary>
    /// Can run more than once; each run parses the same text again and replaces both fields.
    /// </summary>
    public static void Intialize()
    {
        // Fifteen entries keyed "0" to "14". Each holds an id, a display name, a form with five
        // x/y/z positions (y is 0 in every one) and an economy block with goodKey, sourceType and
        // price. The outer JSON keys become the dictionary keys, not the inner id fields.
        string str = "{\"0\":{\"id\":0,\"name\":\"2 - 0 - 2\",\"form\":{\"position\":[{\"x\":-0.02,\"y\":0,\"z\":-1.327},{\"x\":-0.469,\"y\":0,\"z\":-0.854},{\"x\":0.439,\"y\":0,\"z\":-0.851},{\"x\":-0.2,\"y\":0,\"z\":-0.39},{\"x\":0.165,\"y\":0,\"z\":-0.39}]},\"economy\":{\"goodKey\":\"formation0000v00\",\"sourceType\":3,\"price\":0}},\"1\":{\"id\":1,\"name\":\"2 - 1 - 1\",\"form\":{\"position\":[{\"x\":-0.02,\"y\":0,\"z\":-1.404},{\"x\":-0.469,\"y\":0,\"z\":-1.096},{\"x\":0.439,\"y\":0,\"z\":-1.093},{\"x\":-0.008,\"y\":0,\"z\":-0.816},{\"x\":-0.009,\"y\":0,\"z\":-0.391}]},\"economy\":{\"goodKey\":\"formation0001v00\",\"sourceType\":3,\"price\":0}},\"2\":{\"id\":2,\"name\":\"2 - 3 - 0\",\"form\":{\"position\":[{\"x\":0.351,\"y\":0,\"z\":-1.09},{\"x\":-0.392,\"y\":0,\"z\":-1.086},{\"x\":0.748,\"y\":0,\"z\":-0.609},{\"x\":-0.008,\"y\":0,\"z\":-0.612},{\"x\":-0.761,\"y\":0,\"z\":-0.607}]},\"economy\":{\"goodKey\":\"formation0002v00\",\"sourceType\":2,\"price\":50000}},\"3\":{\"id\":3,\"name\":\"1 - 1 - 2\",\"form\":{\"position\":[{\"x\":-0.011,\"y\":0,\"z\":-1.453},{\"x\":-0.007,\"y\":0,\"z\":-1.087},{\"x\":0.345,\"y\":0,\"z\":-0.36},{\"x\":-0.008,\"y\":0,\"z\":-0.729},{\"x\":-0.363,\"y\":0,\"z\":-0.357}]},\"economy\":{\"goodKey\":\"formation0003v00\",\"sourceType\":2,\"price\":50000}},\"4\":{\"id\":4,\"name\":\"0 - 0 - 4\",\"form\":{\"position\":[{\"x\":-0.007,\"y\":0,\"z\":-1.405},{\"x\":-0.159,\"y\":0,\"z\":-0.394},{\"x\":0.355,\"y\":0,\"z\":-0.216},{\"x\":0.133,\"y\":0,\"z\":-0.394},{\"x\":-0.384,\"y\":0,\"z\":-0.216}]},\"economy\":{\"goodKey\":\"formation0004v00\",\"sourceType\":2,\"price\":70000}},\"5\":{\"id\":5,\"name\":\"2 - 2 - 0\",\"form\":{\"position\":[{\"x\":-0.007,\"y\":0,\"z\":-1.429},{\"x\":-0.557,\"y\":0,\"z\":-0.961},{\"x\":0.524,\"y\":0,\"z\":-0.959},{\"x\":0.335,\"y\":0,\"z\":-0.474},{\"x\":-0.364,\"y\":0,\"z\":-0.474}]},\"economy\":{\"goodKey\":\"formation0005v00\",\"sourceType\":3,\"price\":100}},\"6\":{\"id\":6,\"name\":\"0 - 3 - 1\",\"form\":{\"position\":[{\"x\":-0.011,\"y\":0,\"z\":-1.429},{\"x\":-0.476,\"y\":0,\"z\":-0.701},{\"x\":0.43,\"y\":0,\"z\":-0.252},{\"x\":0.424,\"y\":0,\"z\":-0.701},{\"x\":-0.016,\"y\":0,\"z\":-0.702}]},\"economy\":{\"goodKey\":\"formation0006v00\",\"sourceType\":3,\"price\":120}},\"7\":{\"id\":7,\"name\":\"1 - 0 - 4\",\"form\":{\"position\":[{\"x\":-0.009,\"y\":0,\"z\":-1.409},{\"x\":-0.767,\"y\":0,\"z\":-0.337},{\"x\":0.752,\"y\":0,\"z\":-0.33},{\"x\":0.254,\"y\":0,\"z\":-0.328},{\"x\":-0.266,\"y\":0,\"z\":-0.337}]},\"economy\":{\"goodKey\":\"formation0007v00\",\"sourceType\":3,\"price\":150}},\"8\":{\"id\":8,\"name\":\"0 - 2 - 2\",\"form\":{\"position\":[{\"x\":-0.009,\"y\":0,\"z\":-1.336},{\"x\":-0.448,\"y\":0,\"z\":-0.613},{\"x\":0.423,\"y\":0,\"z\":-0.32},{\"x\":0.206,\"y\":0,\"z\":-0.323},{\"x\":-0.233,\"y\":0,\"z\":-0.609}]},\"economy\":{\"goodKey\":\"formation0008v00\",\"sourceType\":3,\"price\":200}},\"9\":{\"id\":9,\"name\":\"1 - 2 - 1\",\"form\":{\"position\":[{\"x\":-0.009,\"y\":0,\"z\":-1.413},{\"x\":-0.351,\"y\":0,\"z\":-1.078},{\"x\":-0.822,\"y\":0,\"z\":-0.115},{\"x\":0.333,\"y\":0,\"z\":-0.826},{\"x\":-0.638,\"y\":0,\"z\":-0.641}]},\"economy\":{\"goodKey\":\"formation0009v00\",\"sourceType\":3,\"price\":200}},\"10\":{\"id\":10,\"name\":\"2 - 1 - 2\",\"form\":{\"position\":[{\"x\":0.293,\"y\":0,\"z\":-1.229},{\"x\":-0.015,\"y\":0,\"z\":-0.823},{\"x\":-0.491,\"y\":0,\"z\":-0.352},{\"x\":0.512,\"y\":0,\"z\":-1.228},{\"x\":-0.276,\"y\":0,\"z\":-0.35}]},\"economy\":{\"goodKey\":\"formation0010v00\",\"sourceType\":3,\"price\":250}},\"11\":{\"id\":11,\"name\":\"5 - 0 - 0\",\"form\":{\"position\":[{\"x\":-0.537,\"y\":0,\"z\":-1.193},{\"x\":0.006,\"y\":0,\"z\":-0.856},{\"x\":-0.212,\"y\":0,\"z\":-0.85299516},{\"x\":0.54,\"y\":0,\"z\":-1.192},{\"x\":0.226,\"y\":0,\"z\":-0.856}]},\"economy\":{\"goodKey\":\"formation0011v00\",\"sourceType\":3,\"price\":250}},\"12\":{\"id\":12,\"name\":\"2 - 0 - 3\",\"form\":{\"position\":[{\"x\":-0.147,\"y\":0,\"z\":-1.251},{\"x\":-0.002,\"y\":0,\"z\":-1.082},{\"x\":0.169,\"y\":0,\"z\":-0.422},{\"x\":0.614,\"y\":0,\"z\":-0.423},{\"x\":0.392,\"y\":0,\"z\":-0.42}]},\"economy\":{\"goodKey\":\"formation0012v00\",\"sourceType\":3,\"price\":300}},\"13\":{\"id\":13,\"name\":\"0 - 2 - 3\",\"form\":{\"position\":[{\"x\":0.194,\"y\":0,\"z\":-0.985},{\"x\":0.194,\"y\":0,\"z\":-0.698},{\"x\":-0.456,\"y\":0,\"z\":-0.422},{\"x\":-0.017,\"y\":0,\"z\":-0.419},{\"x\":-0.237,\"y\":0,\"z\":-0.415}]},\"economy\":{\"goodKey\":\"formation0013v00\",\"sourceType\":3,\"price\":300}},\"14\":{\"id\":14,\"name\":\"3 - 1 - 0\",\"form\":{\"position\":[{\"x\":0.281,\"y\":0,\"z\":-1.137},{\"x\":0.527,\"y\":0,\"z\":-0.863},{\"x\":-0.229,\"y\":0,\"z\":-0.61},{\"x\":0.012,\"y\":0,\"z\":-1.418},{\"x\":0.023,\"y\":0,\"z\":-0.875}]},\"economy\":{\"goodKey\":\"formation0014v00\",\"sourceType\":3,\"price\":300}}}";

        // Json.NET converts the string property names to int keys. If the text fails to parse,
        // this throws before either field is assigned, so both keep their previous values.
        Formations = JsonConvert.DeserializeObject<Dictionary<int, FormationData>>(str);
        formationsList = Formations.Values.ToDynList();
    }
    public static void SaveFormationsList()
    {
        // Serializes the dictionary, not the list, and hands the text to Util.WriteFileToResources
        // under the name formation1.
        Util.WriteFileToResources("formation1", JsonConvert.SerializeObject(Formations));
    }
    /// <summary>
    /// teamId is compared with the dictionary keys, which are formation ids. For example,
    /// GetFormation(3) returns the form of the entry named "1 - 1 - 2", and any id outside 0..14
    /// falls through to null.
    /// </summary>
    public static Formation GetFormation(int teamId)
    {
        // Scans every pair linearly instead of doing a keyed lookup. If Intialize has not run,
        // Formations is null and the foreach throws NullReferenceException.
        foreach (KeyValuePair<int, FormationData> team in Formations)
        {
            if (team.Key == teamId)
            {
                return team.Value.form;
            }
        }
        return null;
    }
}
