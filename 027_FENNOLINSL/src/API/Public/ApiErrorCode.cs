namespace FENNOLIN.SL.API.Public
{
    /// <summary>
    /// Error codes of GARTEVIOException that the public API handlers turn into messages; each
    /// E-name carries its number (the codes of the business process layer's ErrorCodeRef).
    /// </summary>
    public static class ApiErrorCode
    {
        public const int E1001001 = 1001001; // user permission inactive
        public const int E5000001 = 5000001; // invalid user id
        public const int E5001001 = 5001001; // not the message owner
        public const int E5001002 = 5001002; // message not found
        public const int E5001003 = 5001003; // message in process
        public const int E5001005 = 5001005; // assign not allowed
        public const int E5001007 = 5001007; // folder not found
    }

    /// <summary>
    /// Error codes of the user administration calls, by the names the user handlers switch on.
    /// </summary>
    public static class ErrorCode
    {
        public const int UserOutOfRange = 5000001;
        public const int AdminNotExist = 5000002;
        public const int AdminAndAllowNameNotMatch = 5000003;
        public const int DomainNotExist = 5000005;
        public const int NonAdminRoleDefinition = 2000002;
        public const int InvalidDomainName = 2012006;
        public const int UserNotExist = 2013025;
        public const int UserNotFound = 9000002;
    }

    /// <summary>
    /// Error codes of the message, track and route handlers, by the names they switch on.
    /// </summary>
    public static class ExceptionCode
    {
        public const int InvalidAccount = 1001001;
        public const int NonAdminRole = 2000002;
        public const int InvalidDomainName = 2012006;
        public const int InvalidUser = 5000001;
        public const int InvalidAdminAcc = 5000002;
        public const int AdminAccNotAllow = 5000003;
        public const int InvalidDomain = 5000005;
        public const int NotMessageOwner = 5001001;
        public const int MessageNotFound = 5001002;
        public const int MessageInProcess = 5001003;
        public const int MessageInvalidForCancel = 5001004;
        public const int FolderNotFound = 5001007;
        public const int FoundNoRouteString = 5002001;
        public const int RouteRuleNotFound = 5002002;
        public const int InvalidForwardToUser = 5003002;
        public const int UserNotFound = 9000002;
    }

    /// <summary>
    /// Error codes of the message search and subject handlers.
    /// </summary>
    public static class ErrorCodes
    {
        public const int AUTHUSER_NOT_MSG_OWNER = 5001001;
        public const int MESSAGE_NOT_FOUND = 5001002;
        public const int TRANSACTION_NOT_FOUND = 5004001;
        public const int AUTHUSER_INVALID_SCHEDULE_DATE = 2016507; // rescheduling a scheduled message
    }
}
