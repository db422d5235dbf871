using System;

/// <summary>
/// One wall of the pitch as the players controller sees it.
/// </summary>
[Serializable]
public class LineRow
{
    public LineHelper Line;
}
