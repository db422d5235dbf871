/*
 * Describes how a good is paid for and converts between EconomyType and the integer codes used on
 * the server side. The numeric mappings run in both directions, and the good-type mapping decides
 * which goods always count as store purchases.
 */
using System;
using UnityEngine;
using TordeLix;
[Serializable]
public class Economy
{
    [SerializeField]
    public string goodKey;
    [SerializeField]
    public EconomyType sourceType;
    [SerializeField]
    public int price;
    public int currency;
    /// <summary>
    /// Defaults to Free, so an Economy built by any constructor here has no destination until one
    /// is assigned.
    /// </summary>
    public EconomyType destinationType = EconomyType.Free;
    public Economy(string _goodKey, EconomyType _economyType, int _price)
    {
        sourceType = _economyType;
        price = _price;
        goodKey = _goodKey;
    }
    public Economy(EconomyType _economyType, int _price)
    {
        sourceType = _economyType;
        price = _price;
    }
    public Economy()
    {

    }

    /// <summary>
    /// Maps 0, 1 and 2 to Free, Coin and Medal; any other code, negatives included, falls back to
    /// Store.
    /// </summary>
    public static EconomyType EconomyServerTypeToEconomy(int serverType)
    {
        switch (serverType)
        {
            case 0:
                return EconomyType.Free;
            case 1:
                return EconomyType.Coin;
            case 2:
                return EconomyType.Medal;
            default:
                return EconomyType.Store;
        }
    }

    /// <summary>
    /// Reverse mapping for Coin and Medal only: Coin gives 1 and Medal gives 2, while Free, Store
    /// and every other type give null, so Store does not round-trip. The return type is object so
    /// that null can be returned.
    /// </summary>
    public static object EconomyToServerSourceId(EconomyType economyType)
    {
        switch (economyType)
        {
            case EconomyType.Free:
                return null;
            case EconomyType.Coin:
                return 1;
            case EconomyType.Medal:
                return 2;
            default:
                return null;
        }
    }
    /// <summary>
    /// Good types starting with Src take their source from serverType. Free stays Free, and Jbin,
    /// Cafe and unknown types always count as Store.
    /// </summary>
    public static EconomyType EconomyServerGoodTypeToEconomy(GoodType goodType, int serverType)
    {
        switch (goodType)
        {
            case GoodType.Free:
                return EconomyType.Free;
            case GoodType.Src2Src:
                return EconomyServerTypeToEconomy(serverType);
            case GoodType.Jbin2Src:
                return EconomyType.Store;
            case GoodType.Src2Param:
                return EconomyServerTypeToEconomy(serverType);
            case GoodType.Jbin2Param:
                return EconomyType.Store;
            case GoodType.Src2Evnt:
                return EconomyServerTypeToEconomy(serverType);
            case GoodType.Jbin2Evnt:
                return EconomyType.Store;
            case GoodType.Cafe2Src:
                return EconomyType.Store;
            case GoodType.Cafe2Param:
                return EconomyType.Store;
            case GoodType.Cafe2Evnt:
                return EconomyType.Store;
            case GoodType.Src2SrcParam:
                return EconomyServerTypeToEconomy(serverType);
            default:
                return EconomyType.Store;
        }
    }


}

[Serializable]
public class Item
{
    [SerializeField]
    public string itemProductID;
    [SerializeField]
    public int value;

    public Item()
    {

    }
}
