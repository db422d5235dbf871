/// <summary>
/// Wraps a nested CloudData holder whose only data field is the int skill. The Skill property reads
/// and writes that field, the constructor creates the holder with skill 0, and ApplyCloudData
/// copies skill in from another CloudData. Each nested Ref* class wraps a single bool, int, float,
/// long or string in a serializable reference type.
/// </summary>
public class GameCloudData {
    public class CloudData {
        [System.Serializable]
        public class RefBool
        {
            public bool Value;
            public RefBool(bool v) { Value = v; }
        }
        [System.Serializable]
        public class RefInt
        {
            public int Value;
            public RefInt(int v) { Value = v; }
        }
        [System.Serializable]
        public class RefFloat
        {
            public float Value;
            public RefFloat(float v) { Value = v; }
        }
        [System.Serializable]
        public class RefLong
        {
            public long Value;
            public RefLong(long v) { Value = v; }
        }
        [System.Serializable]
        public class RefString
        {
            public string Value;
            public RefString(string v) { Value = v; }
        }

        public int skill;
    }

    public CloudData cloudData;

    public GameCloudData()
    {
        cloudData = new CloudData();
        Skill = 0;
    }

    public int Skill
    {
        get { return cloudData.skill; }
        set { cloudData.skill = value; }
    }

    /// <summary>
    /// Copies only the int value and keeps this instance's own holder. A null data throws here.
    /// </summary>
    public void ApplyCloudData(CloudData data)
    {
        Skill = data.skill;
    }
}
