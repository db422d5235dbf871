/// <summary>
/// The HTTP method of a backend request.
/// </summary>
public enum Verb
{
    GET,
    POST
}
