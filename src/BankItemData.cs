/*
 * A bank pack: the GoodEconomy purchase data plus an id and a promotion percentage.
 */
using UnityEngine;
 using UnityEngine.Serialization;

public class BankItemData : GoodEconomy
{
    public int id;
    public int promotion;
}
