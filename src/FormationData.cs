using System;
using Newtonsoft.Json;

/// <summary>
/// One formation: the five positions it puts the players in and the good that unlocks it.
/// </summary>
[Serializable]
public class FormationData : GoodEconomy
{
    /// <summary>
    /// formation id in playerData
    /// </summary>
    public int id;
    /// <summary>
    /// shown name, e.g. "2 - 1 - 1"
    /// </summary>
    public string name;
    public Formation form;

    /// <summary>
    /// A new formation starts with an empty economy, so its price can be set at once.
    /// </summary>
    public FormationData()
    {
        economy = new Economy();
    }

    /// <summary>
    /// is formation opened by user
    /// </summary>
    [JsonIgnore]
    public bool IsOpen
    {
        // Recomputed on each read from the owned formation list, keyed by formation id.
        get { return PublicManager.Instance.Parameters2.FormationData.LocalValue.Find(x => x.Id == id) != null; }
    }
}
