/// <summary>
/// Callback type with no parameters and no return value, used for menu events.
/// </summary>
public delegate void MenuEventHandler();
