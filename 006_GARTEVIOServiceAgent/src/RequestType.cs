namespace GARTEVIO.ServiceAgent
{
    /// <summary>
    /// HTTP verb of a request sent through a RequestClient; the values are those of RestSharp.Method.
    /// Callers name the same verbs in either case; Authenticated is the POST an agent sends under its
    /// bearer session.
    /// </summary>
    public enum RequestType
    {
        GET = 0,
        POST = 1,
        PUT = 2,
        Get = GET,
        Post = POST,
        Put = PUT,
        Authenticated = POST
    }
}
