using System;

/// <summary>
/// The server's good behind a local economy: its key, kind, paying source and price.
/// </summary>
[Serializable]
public class GoodClass
{
    public string Key;
    public GoodType TypeId;
    /// <summary>
    /// Server source id of the price (0 free, 1 coin, 2 medal); read through
    /// Economy.EconomyServerGoodTypeToEconomy together with TypeId.
    /// </summary>
    public int CashSourceId;
    public int Cash;
}
