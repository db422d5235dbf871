/*
 * Shop data: a good with cash, discount and final price, a purchase result with Cash and
 * NeededCash, and a buy result with balances and per-item parameter responses.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TordeLix
{
    [Serializable]
    public class Good
    {
        public string Key;
        public string Title;
        public string ThumbImage;
        public long Cash;
        public int Discount;
        public int FinalCash;
        public string CashUnit;
    }

    [Serializable]
    public class GoodPurchaseResult
    {
        public long Cash;
        public long NeededCash;
    }

    [Serializable]
    public class GoodBuyResult
    {
        /// <summary>
        /// Both balances stay -1 when absent from the response.
        /// </summary>
        public long sourceCash = -1;
        public long destinationCash = -1;
        public GoodType GoodType;
        public ParameterResponseClass[] data;
    }
}
