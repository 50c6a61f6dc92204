/*
 * Holds one SQL text that returns every purge profile row of the domain bound to @xParam, with its
 * schedule fields, active flag and download option.
 */
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Purge
    {
        /// <summary>
        /// -- xParam		: @xDomainID
        /// </summary>
        public static string Sql_Get_PurgeProfile
        {
            get
            {
                return @"SELECT xPurgeID
                ,xDomainID
                ,xPurgeType
                ,xPurgeTime
                ,xPurgeDay
                ,xLastPurgeDate
                ,xIsActive 
								,xPurgeDownloadOption
								,xLastPurgeDate
          FROM dbo.fxtb_Purge_Profiles WITH (NOLOCK) 
          WHERE xDomainID = @xParam;";
            }
        }
    }
}
