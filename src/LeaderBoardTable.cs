using System;
using System.Collections.Generic;

/// <summary>
/// One page of prizes; its title key is "&lt;event title&gt;_Award&lt;Id&gt;_Title".
/// </summary>
[Serializable]
public class LeaderBoardTable
{
    public int Id;
    public List<LeaderBoardAwardRow> AwardsRows = new List<LeaderBoardAwardRow>();
}
