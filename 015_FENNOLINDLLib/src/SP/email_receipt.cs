/*
 * Names three stored procedures that create, update and remove a mapping row keyed by "@xMapID".
 * The row ties a domain to an external domain with active, subdomain-search and anonymous-user
 * settings. Each class returns its procedure under SP_Name and its parameters as "@x"-prefixed
 * literals.
 */
namespace FENNOLIN.DL.Lib.SP
{
    public static class SP_fxsp_Domain_EmlMap_cr
    {
        public static string SP_Name { get { return "fxsp_Domain_EmlMap_cr"; } }

        public static string pIsActive { get { return "@xIsActive"; } }
        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pExtDomain { get { return "@xExtDomain"; } }
        public static string pIsAllowSubDomainSrch { get { return "@xIsAllowSubDomainSrch"; } }
        public static string pIsAllowAnonymousUser { get { return "@xIsAllowAnonymousUser"; } }
        public static string pAnonymousUserID { get { return "@xAnonymousUserID"; } }

        public static string pMapID { get { return "@xMapID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Domain_EmlMap_upd
    {
        public static string SP_Name { get { return "fxsp_Domain_EmlMap_upd"; } }

        public static string pMapID { get { return "@xMapID"; } }

        public static string pIsActive { get { return "@xIsActive"; } }
        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pExtDomain { get { return "@xExtDomain"; } }
        public static string pIsAllowSubDomainSrch { get { return "@xIsAllowSubDomainSrch"; } }
        public static string pIsAllowAnonymousUser { get { return "@xIsAllowAnonymousUser"; } }
        public static string pAnonymousUserID { get { return "@xAnonymousUserID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Domain_EmlMap_rmv
    {
        public static string SP_Name { get { return "fxsp_Domain_EmlMap_rmv"; } }

        public static string pMapID { get { return "@xMapID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }
}
