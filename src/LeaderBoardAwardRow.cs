using System;

/// <summary>
/// One prize line of an award table: ranks start to end win price of the given type. A start of
/// -1 makes end a localization key instead of a rank; a non-numeric price is a localization key.
/// </summary>
[Serializable]
public class LeaderBoardAwardRow
{
    public int start;
    public string end;
    public string price;
    public PriceType type;
}
