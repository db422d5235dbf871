/*
 * Extension helpers that build index–value pairs for list updates and flatten list items back into
 * plain values.
 */
using System.Collections.Generic;
using UnityEngine;

public static class KeyValueAction
{
    public static KeyValuePair<int, object> ListValue(this int index,object value)
    {
        return new KeyValuePair<int, object>(index, value);
    }

    public static T[] ToValueArray<T>(this List<BaseListParameterItemClass<T>> value)
    {
        // Keeps list order and drops each item's Id.
        T[] result = new T[value.Count];

        for (int i = 0; i < value.Count; i++)
        {
            result[i] = value[i].Value;
        }

        return result;
    }
}
