using System;

/// <summary>
/// Bonus multiplier for players ranked from start to end, both inclusive.
/// </summary>
[Serializable]
public class UserRankCombo
{
    public int start;
    public int end;
    public float combo;
}
