/*
 * Local parameter model used by ParameterHelper. IParameter holds the name, the pending write
 * (Value, Operation, EventId) and abstract hooks for reading responses; Parameter<T> stores one
 * typed value and ListParameter<T> stores items keyed by integer Id. Writes are staged with the
 * SetUpdateValue methods. List writes either expand into child parameters named "List_Id" or, for
 * associative lists, send the whole merged list as one value. Responses come back through
 * SetLocalValue, SetListLocalValue or SetAssocListLocalValue. When serialized, only Parameter,
 * Value, Operation and EventId are written, because every other field is JSON-ignored.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public abstract class IParameter
{
    /// <summary>
    /// When true, values travel as JSON strings: writes serialize the value and reads parse it out
    /// of a string.
    /// </summary>
    [JsonIgnore]
    public bool IsJson;
    [JsonIgnore]
    public ParameterNameEnum parameter;
    /// <summary>
    /// Set by the string constructor; when non-null it replaces the enum name, which is how list
    /// children get names like "Items_3".
    /// </summary>
    [JsonIgnore]
    public string _Parameter;
    [JsonIgnore]
    public bool IsList;
    /// <summary>
    /// Set on list children so that responses for them are routed back to the owning list.
    /// </summary>
    [JsonIgnore]
    public IParameter ParentParameter;
    /// <summary>
    /// Private but JSON-serialized, so the staged write value reaches the request body without a
    /// public setter.
    /// </summary>
    [JsonProperty]
    private object Value;
    public ParameterOperationEnum Operation;
    public string EventId;


    public string Parameter
    {
        // Falls back to the enum name only when no explicit string name was given.
        get { return _Parameter == null ? parameter.ToString() : _Parameter; }
        protected set { _Parameter = value; }
    }

    public abstract IParameter SetLocalValue(object value);

    #region UpdatingFunctions

    /// <summary>
    /// -1 stands for no event and is stored as null.
    /// </summary>
    private void SetEventId(int eventId)
    {
        if (eventId == -1)
            EventId = null;
        else
            EventId = eventId.ToString();
    }
    
    public IParameter SetUpdateValue(object value, ParameterOperationEnum operation = ParameterOperationEnum.Replace, int eventId = -1)
    {
        SetEventId(eventId);

        // For JSON parameters the value is sent as one serialized string, e.g. a whole object
        // becomes a single string value.
        Value = IsJson ? JsonConvert.SerializeObject(value) : value;
        Operation = operation;
        return this;
    }

    /// <summary>
    /// Stages the current local value as the write value, so the local value must be set first.
    /// </summary>
    public IParameter SetUpdateValue(ParameterOperationEnum operation = ParameterOperationEnum.Replace, int eventId = -1)
    {
        SetEventId(eventId);
        Value = IsJson ? JsonConvert.SerializeObject(GetLocalObjectValue()) : GetLocalObjectValue();
        Operation = operation;

        return this;
    }

    public IParameter[] SetListUpdateValue(ParameterOperationEnum operation = ParameterOperationEnum.Replace, int eventId = -1, params KeyValuePair<int, object>[] id_Value)
    {
        // An associative list sends one parameter carrying the whole list. Local items are copied,
        // ids in id_Value overwrite or append, and the merged list is sent with Replace whatever
        // operation was passed. For example, local {1:a,2:b} plus (2,c),(5,d) sends {1:a,2:c,5:d}.
        if (IsAssocList())
        {
            IParameter[] parameters = new IParameter[1];
                parameters[0] = this;
          
            SetEventId(eventId);

            List<BaseListParameterItemClass<object>> list = new List<BaseListParameterItemClass<object>>();
            // The copies are new item objects, so overwriting their values does not change this
            // parameter's LocalValue.
            list.AddRange(GetLocalListValueObject());

            for (int x = 0; x < id_Value.Length; x++)
            {
                BaseListParameterItemClass<object> outResult = list.Find(item => item.Id == id_Value[x].Key);
                if (outResult != null)
                    // if already exist in our local list, refresh it
                {
                    outResult.Value = id_Value[x].Value;
                }
                else // if it dose not exist, add it in local list
                {
                    list.Add(new BaseListParameterItemClass<object>(id_Value[x].Key, id_Value[x].Value));
                }
            }
            parameters[0].SetUpdateValue(list, ParameterOperationEnum.Replace, eventId);
            
            return parameters;
        }
        else
        {
            // Otherwise each pair becomes its own child named "<list>_<id>" that carries the
            // value, operation and event and points back to this list.
            IParameter[] parameters = new IParameter[id_Value.Length];

            for (int i = 0; i < parameters.Length; i++)
            {
                parameters[i] = new Parameter<int>(this.Parameter + "_" + id_Value[i].Key, IsJson);
                parameters[i].SetEventId(eventId);
                parameters[i].ParentParameter = this;
                parameters[i].SetUpdateValue(id_Value[i].Value, operation, eventId);
            }
            
            return parameters;
        }
    }

    /// <summary>
    /// Re-sends the current local list; non-associative items become children named by list
    /// position, e.g. the third item is "&lt;list&gt;_2" whatever its Id.
    /// </summary>
    public IParameter[] SetListUpdateValueByLocalValues(ParameterOperationEnum operation = ParameterOperationEnum.Replace, int eventId = -1)
    {
        List<BaseListParameterItemClass<object>> localValue = GetLocalListValueObject();
        IParameter[] parameters;
        if (IsAssocList())
        {
            parameters = new IParameter[1];
        }
        else
        {
            parameters = new IParameter[localValue.Count];

            for (int i = 0; i < parameters.Length; i++)
            {
                parameters[i] = new Parameter<object>(parameter + "_" + i, IsJson);
                parameters[i].SetUpdateValue(localValue[i].Value, operation);
                parameters[i].ParentParameter = this;
                parameters[i].SetEventId(eventId);
            }
        }

        return parameters;
    }

    #endregion

    /// <summary>
    /// Hooks used by ParameterHelper; each concrete type throws NotSupportedException for the hooks
    /// that do not fit its shape.
    /// </summary>
    public abstract IParameter SetListLocalValue(List<KeyValuePair<int, object>> childItems);
    public abstract IParameter SetAssocListLocalValue(object jsonList);
    public abstract int GetListCount();
    protected abstract List<BaseListParameterItemClass<object>> GetLocalListValueObject();
    protected abstract object GetLocalObjectValue();
    public object GetUpdateValue()
    {
        return Value;
    }

    public abstract bool IsAssocList();
    public abstract List<int> GetListIds();

    public abstract IParameter SetGetListId(params int[] ids);

}

/// <summary>
/// Generic envelope with status, package name, optional user id and a typed value.
/// </summary>
public class MongoData<T>
{
    public int status;
    public string packageName;
    public int? userId;
    public T value;
}

/// <summary>
/// Single-valued parameter; it reports zero list items and rejects the other list operations.
/// </summary>
[Serializable]
public class Parameter<T> : IParameter
{
    [JsonIgnore]
    public T LocalValue;

    public Parameter(ParameterNameEnum id, bool isJson = false)
    {
        parameter = id;
        IsJson = isJson;
    }

    public Parameter(string id, bool isJson = false)
    {
        Parameter = id;
        IsJson = isJson;
    }


    /// <summary>
    /// Data is a serialized ParameterResponseDataClass. For JSON parameters its Value is itself a
    /// JSON string that is parsed a second time into T; otherwise Value is read as T directly.
    /// </summary>
    public override IParameter SetLocalValue(object value)
    {
        if (IsJson)
        {
            string json = JsonConvert.DeserializeObject<ParameterResponseDataClass<string>>(value.ToString(),
                new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore, 
                    MissingMemberHandling = MissingMemberHandling.Ignore
                }).Value;

            LocalValue = JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            });
        }
        else
        {
            LocalValue = JsonConvert.DeserializeObject<ParameterResponseDataClass<T>>(value.ToString(),
                new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                }).Value;
        }

        return this;
    }

    public override IParameter SetListLocalValue(List<KeyValuePair<int, object>> childItems)
    {
        throw new NotSupportedException();
    }

    public T GetLocalValue()
    {
        return LocalValue;
    }

    public override int GetListCount()
    {
        return 0;
    }
    
    protected override List<BaseListParameterItemClass<object>> GetLocalListValueObject()
    {
        throw new NotSupportedException();
    }

    protected override object GetLocalObjectValue()
    {
        return LocalValue;
    }

    public override bool IsAssocList()
    {
        throw new NotSupportedException();
    }

    public override IParameter SetAssocListLocalValue(object jsonList)
    {
        throw new NotSupportedException();
    }

    public override List<int> GetListIds()
    {
        throw new NotSupportedException();
    }

    public override IParameter SetGetListId(params int[] ids)
    {
        throw new NotSupportedException();
    }
}

/// <summary>
/// One list entry; Value is written under the JSON key "V", so associative lists exchange arrays of
/// {Id, V}.
/// </summary>
[Serializable]
public class BaseListParameterItemClass <T>
{
    public int Id;
    [JsonProperty("V")]
    public T Value;

    public BaseListParameterItemClass(int id, T value)
    {
        this.Id = id;
        this.Value = value;
    }
}

/// <summary>
/// List parameter whose items are keyed by integer Id; IsAssoc decides whether it is exchanged as
/// one whole value or as separate "&lt;name&gt;_&lt;id&gt;" children.
/// </summary>
[Serializable]
public class ListParameter<T> : IParameter where T: new()
{
    [JsonIgnore]
    public List<BaseListParameterItemClass<T>> LocalValue = new List<BaseListParameterItemClass<T>>();
    [JsonIgnore]
    public bool IsAssoc;
    
    /// <summary>
    /// Ids to request on the next read, set by SetGetListId and expanded by ConvertParamsToString.
    /// </summary>
    [JsonIgnore]
    private List<int> GetIdsList = new List<int>();

    public ListParameter(ParameterNameEnum id, bool isListItemJson = false, bool isAssoc = false)
    {
        IsList = true;
        parameter = id;
        IsJson = isListItemJson;
        IsAssoc = isAssoc;

    }

    protected T GetObject()
    {
        T result = new T();
        return result;
    }

    /// <summary>
    /// Merges response items into LocalValue by Id: an existing Id gets its value replaced, a new
    /// Id is appended, and ids absent from childItems are kept. Each value is decoded like
    /// Parameter&lt;T&gt;.SetLocalValue, with the extra JSON step when IsJson is set.
    /// </summary>
    public override IParameter SetListLocalValue(List<KeyValuePair<int, object>> childItems)
    {
        for (int i = 0; i < childItems.Count; i++)
        {
            T deserializedValue;
            if (IsJson)
            {
                string json = JsonConvert.DeserializeObject<ParameterResponseDataClass<string>>(childItems[i].Value.ToString(),
                    new JsonSerializerSettings()
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    }).Value;

                Debug.Log(json);
                deserializedValue = JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings()
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    });

            }
            else
            {
                deserializedValue = JsonConvert.DeserializeObject<ParameterResponseDataClass<T>>(childItems[i].Value.ToString(),
                    new JsonSerializerSettings()
                    {
                        NullValueHandling = NullValueHandling.Ignore, 
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    }).Value;
            }
            
            BaseListParameterItemClass<T> outResult = LocalValue.Find(item => item.Id == childItems[i].Key);

            if (outResult != null) // if already exist in our local list, refresh it
            {
                outResult.Value = deserializedValue;
                Debug.Log("Id: " + childItems[i].Key + " updated to: " + outResult.Value + $" | List: {parameter}");
            }
            else // if it dose not exist, add it in local list
            {
                LocalValue.Add(new BaseListParameterItemClass<T>(childItems[i].Key, deserializedValue));
                Debug.Log($"Id: {childItems[i].Key} added value: {LocalValue[LocalValue.Count - 1].Value} to List: {parameter}");

            }

        }
        return this;
    }


    /// <summary>
    /// Replaces the whole local list with the parsed array, dropping any items not in it.
    /// </summary>
    public override IParameter SetAssocListLocalValue(object jsonList)
    {

        Debug.Log(jsonList);

        LocalValue =
            JsonConvert.DeserializeObject<List<BaseListParameterItemClass<T>>>(jsonList.ToString(),
            new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore, 
                MissingMemberHandling = MissingMemberHandling.Ignore
            });
        return this;
    }

    public override IParameter SetLocalValue(object value)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Appends values with ids 0, 1, 2 in order without clearing, so on a non-empty list it can add
    /// a second item with an Id that already exists.
    /// </summary>
    public void SetLocalValue(List<T> values)
    {
        for (int i = 0; i < values.Count; i++)
        {
            LocalValue.Add(new BaseListParameterItemClass<T>(i, values[i]));
        }
    }
    /// <summary>
    /// Reads each item's Id by reflection from a public field named "id", which must exist and hold
    /// an int, otherwise this throws; items are appended without clearing.
    /// </summary>
    public void SetLocalValueById(List<T> values)
    {
        List<int> Ids= new List<int>();
        for (int i = 0; i < values.Count; i++)
        {
            var type = values[i].GetType();
            var propertyInfo = type.GetField("id");
            Ids.Add( (int)propertyInfo.GetValue(values[i]));
        }
        
        for (int i = 0; i < values.Count; i++)
        {
            LocalValue.Add(new BaseListParameterItemClass<T>(Ids[i], values[i]));
        }
    }

    public override int GetListCount()
    {
        return LocalValue.Count;
    }

    public override List<int> GetListIds()
    {
        return GetIdsList;
    }

    /// <summary>
    /// Replaces the requested ids rather than adding to them.
    /// </summary>
    public override IParameter SetGetListId(params int[] ids)
    {
        GetIdsList.Clear();
        GetIdsList.AddRange(ids);
        return this;
    }

    /// <summary>
    /// Copies into object-typed items so the base class can merge and resend them.
    /// </summary>
    protected override List<BaseListParameterItemClass<object>> GetLocalListValueObject()
    {
        var localValue = new List<BaseListParameterItemClass<object>>();

        foreach (var value in LocalValue) localValue.Add(new BaseListParameterItemClass<object>(value.Id, value.Value));

        return localValue;
    }

    protected override object GetLocalObjectValue()
    {
        throw new NotSupportedException();
    }

    public override bool IsAssocList()
    {
        return IsAssoc;
    }
}
