/*
 * Adds an integer Id to GoodEconomy and hides an inherited name member with its own string.
 */
using UnityEngine;

public class SubscriptionData : GoodEconomy
{
    public int Id;
    public new string name;
}
