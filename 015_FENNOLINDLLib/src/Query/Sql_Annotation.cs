/*
 * Holds one SQL text that returns at most ten rows of dbo.fxtb_Documents for the folder bound to
 * @xParam, keeping document type 4 and leaving out visibility ID 4.
 */
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Annotation
    {
        /// <summary>
        /// -- xParam		: @xDocFolderID
        /// </summary>
        public static string Sql_Get_Signature_ByFolderID
        {
            get
            {
                return @"SELECT TOP 10 *
					FROM dbo.fxtb_Documents WITH (NOLOCK) 
					WHERE xDocFolderID = @xParam
					AND xVisibilityID <> 4
					AND xDocTypeID = 4 ";
            }
        }
    }
}
