/*
 * Supplies SQL texts that read DID pool rows with their domain names and that read or update one
 * key/value setting of a pool. Each text uses the positional placeholders @xParam, @xParam1 and
 * @xParam2, whose meaning the summary above it lists, so values must be bound by that mapping and
 * not by column name. The list and by-ID texts share the same LEFT JOIN to fxtb_Domains and read
 * with NOLOCK.
 */
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_DIDPool
    {
        /// <summary>
        /// -- xParam : @xSearch
        /// </summary>
        public static string Sql_Get_DIDPool
        {
            get
            {
                // The search text passes through dbo.fxfn_WildCard_Filter and is wrapped in %, so
                // it matches anywhere in the DID number or the domain name; a pool with no domain
                // keeps a NULL name and can match only on its number. xInboundRouteCount counts
                // the fxtb_FaxNumbers rows that point at the pool and is 0 when there are none.
                return @"SELECT dp.xID, dp.xDIDNumber, dp.xCountryCode, dp.xDomainID, d.xDomainName, 
                            (SELECT COUNT(1) FROM fxtb_FaxNumbers WITH (NOLOCK) WHERE xDIDPoolID = dp.xID) AS xInboundRouteCount
                        FROM dbo.fxtb_DIDPool dp WITH (NOLOCK) 
                            LEFT JOIN dbo.fxtb_Domains d WITH (NOLOCK) ON (dp.xDomainID = d.xDomainID)
                        WHERE dp.xDIDNumber LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam) + '%' 
	                        OR d.xDomainName LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam) + '%' 
                        ORDER BY xDomainID ASC;";
            }
        }


        /// <summary>
        /// -- xParam : @xID
        /// </summary>
        public static string Sql_Get_DIDPool_ByID
        {
            get
            {
                return @"SELECT dp.xID, dp.xDIDNumber, dp.xCountryCode, dp.xDomainID, d.xDomainName
                        FROM dbo.fxtb_DIDPool dp WITH (NOLOCK) 
                            LEFT JOIN dbo.fxtb_Domains d WITH (NOLOCK) ON (dp.xDomainID = d.xDomainID)
                        WHERE dp.xID = @xParam
                        ORDER BY xDomainID ASC;";
            }
        }

        /// <summary>
        /// -- xParam : @xDIDPoolID,xParam1: @xKey
        /// </summary>
        public static string Sql_Get_DIDSettings
        {
            get
            {
                return @"SELECT xID, xDIDPoolID, xKey, xValue
                        FROM dbo.fxtb_DIDPool_Settings WITH(NOLOCK)
                        WHERE xDIDPoolID = @xParam AND xKey = @xParam1;";
            }
        }

        /// <summary>
        /// -- xParam : @xValue, xParam1 : @xDIDPoolID, xParam2 : @xKey
        /// </summary>
        public static string Sql_UpdateDIDPoolSettings
        {
            get
            {
                // A pool and key pair with no settings row updates nothing; this text never
                // inserts one.
                return @"UPDATE dbo.fxtb_DIDPool_Settings
                        SET xValue = @xParam
                        WHERE xDIDPoolID = @xParam1 AND xKey = @xParam2;";
            }
        }
    }
}
