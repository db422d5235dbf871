using System;
using Newtonsoft.Json;

[Serializable]
public class ParameterResponseClass
{
    public int Status;
    public string Message;
    public object Data;
}

/// <summary>
/// NewValue is write-only and maps onto Value, so either JSON key fills the same field.
/// </summary>
[Serializable]
public class ParameterResponseDataClass<T>
{
    public string Parameter;
    public T Value;
    
    public T NewValue {set => Value = value; }
    public T DefaultValue;
}
