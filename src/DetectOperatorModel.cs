using System;

/// <summary>
/// The mobile operator of a phone number, as infrastructure/detectoperator answers it and
/// LoginAgentController's offline prefix check builds it.
/// </summary>
[Serializable]
public class DetectOperatorModel
{
    public string Operator;
    public bool IsMCI;
    public string MSISDN;
}
