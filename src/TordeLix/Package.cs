/*
 * Package record with prices, flags and codes; Discount is an object, so any JSON shape is kept
 * as-is.
 */
using System;
using UnityEngine;

namespace TordeLix
{
    [Serializable]
    public class Package : DbRecord<Package>
    {
        public int Id;
        public string Title;
        public string ThumbImage;
        public string Description;
        public int Cash;
        public int Price;
        public object Discount;
        public int Flag;
        public bool CanBuy;
        public string JoinCode;
        public string LeaveCode;
        public string ShortCode;
        public string SKU;
    }
}
