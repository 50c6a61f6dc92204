/*
 * Supplies SQL texts that list DID pool numbers with their fax-number assignees, either across a
 * parent domain's child domains with a text search or for one pool, and that fetch fax-number rows
 * by pool and assignee.
 */
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_FaxNumbers
    {
        /// <summary>
        /// -- xParam = @xDomainID,xParam1 = @xSearch
        /// </summary>
        public static string Sql_Get_FaxNumbers
        {
            get
            {
                // Runs as one batch: it copies into #TempFaxNumber every pool row whose domain is
                // listed as a child of @xParam in fxtb_Domains_Joints, one row per assignee, with
                // NULL assignee columns where the LEFT JOINs find none. It then returns all temp
                // rows of each pool that has at least one row whose number, domain name or
                // assignee user name contains the filtered @xParam1, so one matching assignee
                // brings back every assignee of that pool; the temp table is dropped at the end.
                return @"SELECT d.xID xDIDPoolID, d.xDIDNumber, d.xCountryCode, d.xDomainID, dbo.fxfn_Domain_DomainName_get(d.xDomainID) xDomainName, f.xAssigneeType, f.xAssignee, u.xUserName xAssigneeDesc 
                        INTO #TempFaxNumber
                        FROM fxtb_DIDPool d WITH(NOLOCK)
	                        LEFT JOIN fxtb_FaxNumbers f WITH (NOLOCK) ON (d.xID = f.xDIDPoolID)
	                        LEFT JOIN fxtb_Users u WITH (NOLOCK) ON (u.xUserID = f.xAssignee)
                        WHERE d.xDomainID IN (SELECT j.xJntChildDomainID 
                                                FROM dbo.fxtb_Domains_Joints j WITH (NOLOCK) 
                                                WHERE j.xJntParentDomainID = @xParam)
                        ORDER BY d.xDIDNumber ASC

                        SELECT xDIDPoolID, xDIDNumber, xCountryCode, xDomainID, xDomainName, xAssigneeType, xAssignee, xAssigneeDesc
                        FROM #TempFaxNumber
                        WHERE xDIDPoolID IN (
	                        SELECT xDIDPoolID 
	                        FROM #TempFaxNumber
	                        WHERE (xDIDNumber LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam1) + '%'
                                    OR xDomainName LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam1) + '%'
			                        OR xAssigneeDesc LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam1) + '%')
                        )

                        DROP TABLE #TempFaxNumber";
            }
        }

        /// <summary>
        /// -- xParam = @xDIDPoolID
        /// </summary>
        public static string Sql_Get_Assignees_ByDIDPool
        {
            get
            {
                // The INNER JOIN means a pool with no fax-number rows returns nothing at all
                // rather than a row with NULL assignee columns.
                return @"SELECT d.xID xDIDPoolID, d.xDIDNumber, f.xAssigneeType, f.xAssignee
                        FROM fxtb_DIDPool d WITH(NOLOCK)
	                        INNER JOIN fxtb_FaxNumbers f WITH (NOLOCK) ON (d.xID = f.xDIDPoolID)
                        WHERE d.xID = @xParam
                        ORDER BY d.xDIDNumber ASC";
            }
        }

        /// <summary>
        /// -- xParam = @xDIDPoolID xParam1 = @xAssignee
        /// </summary>
        public static string Sql_GetFaxNumberByDIDPoolID_AndAssignee
        {
            get
            {
                // Matches on pool and assignee only, not on assignee type, so more than one row
                // can come back.
                return @"SELECT xID, xDIDPoolID, xAssigneeType, xAssignee, xInboundRouteID
                            FROM fxtb_FaxNumbers WITH (NOLOCK)
                            WHERE xDIDPoolID = @xParam AND xAssignee = @xParam1";
            }
        }
    }
}
