/*
 * Holds the bank's coin packs and medal packs as two separate lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class BankData
{
    public List<BankItemData> MoneyPacksData;
    public List<BankItemData> MedalsPacksData;
}
