/*
 * Names the stored procedures that create, update, move and remove a domain. Each is a static
 * class with SP_Name and "@x"-prefixed parameter names. Creation takes a parent domain and a sync
 * object. A move takes the domain and its target in pMoveToDomainID.
 */
namespace FENNOLIN.DL.Lib.SP
{
    public static class SP_fxsp_Domain_cr
    {
        public static string SP_Name { get { return "fxsp_Domain_cr"; } }

        public static string pParentDomainID { get { return "@xParentDomainID"; } }
        public static string pDomainName { get { return "@xDomainName"; } }
        public static string pDomainDesc { get { return "@xDomainDesc"; } }
        public static string pSyncObjectID { get { return "@xSyncObjectID"; } }

        /// <summary>
        /// pDomainID, pDID and pResultID follow the inputs on create. pDID has no counterpart in
        /// the other domain classes.
        /// </summary>
        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pDID { get { return "@xDID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Domain_upd
    {
        public static string SP_Name { get { return "fxsp_Domain_upd"; } }

        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pDomainName { get { return "@xDomainName"; } }
        public static string pDomainDesc { get { return "@xDomainDesc"; } }
        public static string pIsActive { get { return "@xIsActive"; } }

        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Domain_mov
    {
        public static string SP_Name { get { return "fxsp_Domain_mov"; } }

        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pMoveToDomainID { get { return "@xMoveToDomainID"; } }

        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Domain_rmv
    {
        public static string SP_Name { get { return "fxsp_Domain_rmv"; } }

        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }
}
