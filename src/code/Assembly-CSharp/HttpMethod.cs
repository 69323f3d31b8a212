/// <summary>
/// HTTP request verbs, numbered from GET at zero to OPTIONS at five in declared order.
/// </summary>
public enum HttpMethod
{
    GET,
    DELETE,
    HEAD,
    POST,
    PUT,
    OPTIONS
}
