namespace FENNOLIN.Log
{
#pragma warning disable CS1591
    /// <summary>
    /// Operation during which the error occurred. It is also stored by name through ToString, in a
    /// parameter declared with size 25.
    /// </summary>
    public enum ErrorLevel
    {
        CREATE,
        DELETE,
        UPDATE,
        RETRIEVE,
        WORKFLOW,
        EXECUTE,
        IMPORT,
        SYNC,
        NOTIFY,
        UPLOAD,
        TEST,
        SUBSCRIBE,
        UNSUBSCRIBE,
        SIMULATE,
        EXPORT,
        AUTHENTICATE,
        LOGOFF,
        WEB,
        DISABLE,
        ENABLE,
        SEARCH,
        PUBLIC
    }
#pragma warning restore CS1591
}
