using Newtonsoft.Json;
using System;
using UnityEngine;

public static class JsonHelper
{
    /// <summary>
    /// Serilize input array to json
    /// </summary>
    public static string ToJson<T>(T[] array)
    {
        // Arrays are wrapped in an object with an "array" field, so the JSON is {"array":[...]}
        // and not a bare array.
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.array = array;
        return JsonConvert.SerializeObject(wrapper);
    }

    /// <summary>
    /// convert a json text to array
    /// </summary>
    public static T[] getJsonArray<T>(string json)
    {
        // Only the message is rethrown, so the original exception type and stack trace are lost.
        try
        {

            // The input must have the wrapper shape; JSON with no "array" field gives a null
            // array.
            Wrapper<T> wrapper = JsonConvert.DeserializeObject<Wrapper<T>>(json);
            return wrapper.array;
        }
        catch (Exception e) { throw new Exception(e.Message); }
    }

    /// <summary>
    /// wrapper type of T - type of array
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }
}
