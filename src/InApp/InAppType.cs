namespace InApp
{
    /// <summary>
    /// Kind of an in-app element described by a TemplateAttribute.
    /// </summary>
    public enum InAppType
    {
        Currency,
        Attribute,
        Item
    }
}
