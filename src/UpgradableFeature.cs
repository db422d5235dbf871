/*
 * Json.NET model of one team's upgrade tree. It holds four feature groups, each with a min, a max
 * and an array of levels, plus the team's current level in each feature.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
[System.Serializable]
public class UpgradableFeature<T1, T2> where T1 : TeamClass, new() where T2 : Economy, new()
{
    /// <summary>
    /// One level: its value, its good id, the ids of the previous and next levels, and the
    /// economies it can be bought with; economies starts as an empty list.
    /// </summary>
    [System.Serializable]
    public class Upgradable
    {
        [SerializeField]
        public float value;
        [SerializeField]
        public string good_itemId;
        [SerializeField]
        public string prevLevelID;
        [SerializeField]
        public string nextLevelID;
        [SerializeField]
        public List<T2> economies = new List<T2>();
    }
    [System.Serializable]
    public class UpgradableItem
    {
        [SerializeField]
        public int min;
        [SerializeField]
        public int max;
        [SerializeField]
        public Upgradable[] upgradableItem;
    }

    [System.Serializable]
    public class UpdatableItems
    {
        [SerializeField]
        public UpgradableItem forceUpdates;
        [SerializeField]
        public UpgradableItem aimUpdates;
        [SerializeField]
        public UpgradableItem dominanceUpdates;
        [SerializeField]
        public UpgradableItem timeUpdates;
    }

    [SerializeField]
    public int teamID;

    [SerializeField]
    public int aimCurrentLavel;

    [SerializeField]
    public int forceCurrentLavel;

    [SerializeField]
    public int dominanceCurrentLavel;

    [SerializeField]
    public int timeCurrentLavel;

    [SerializeField]
    public UpdatableItems updates;
    /// <summary>
    /// The new() constraint lets item start as a fresh T1 instead of null.
    /// </summary>
    [SerializeField]
    public T1 item = new T1();
    /// <summary>
    /// [JsonIgnore] keeps these wrappers out of JSON, so each level is read and written once under
    /// its field name. The properties read and write those same fields.
    /// </summary>
    [JsonProperty(Required = Required.Default)]
    [JsonIgnore]
    public int AimCurrentLavel
    {
        get { return aimCurrentLavel; }
        set { this.aimCurrentLavel = value; }
    }

    [JsonProperty(Required = Required.Default)]
    [JsonIgnore]
    public int ForceCurrentLavel
    {
        get { return forceCurrentLavel; }
        set { this.forceCurrentLavel = value; }
    }

    [JsonProperty(Required = Required.Default)]
    [JsonIgnore]
    public int TimeCurrentLavel
    {
        get { return timeCurrentLavel; }
        set { this.timeCurrentLavel = value; }
    }

    [JsonProperty(Required = Required.Default)]
    [JsonIgnore]
    public int DominanceCurrentLavel
    {
        get { return dominanceCurrentLavel; }
        set { this.dominanceCurrentLavel = value; }
    }
}
