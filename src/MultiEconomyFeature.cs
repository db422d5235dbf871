/*
 * Pairs one item, created up front, with a list of economies.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiEconomyFeature<T1, T2> where T1 : Item, new() where T2 : Economy
{
    [SerializeField]
    public List<T2> economyList;
    [SerializeField]
    public T1 Item = new T1();
}
