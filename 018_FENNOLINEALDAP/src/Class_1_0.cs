/*
 * Holds numeric error codes and matching message texts for directory connection and search
 * failures, paired by identical member names.
 */
#region NAMESPACES

#endregion

namespace FENNOLIN.EA.LDAP
{
    internal static class ErrorCodeRef
    {
        public const int ADConn = 4003001;
        public const int ADSearch = 4003002;
    }

    internal static class ErrorDescRef
    {
        public const string ADConn = "Connection to external directory failed!";
        public const string ADSearch = "Error occurred during searching external directory!";
    }
}
