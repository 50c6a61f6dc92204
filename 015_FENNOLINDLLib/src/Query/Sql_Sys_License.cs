/*
 * Supplies the parameter names and SQL texts for license rows in dbo.fxtb_System_Lic, each
 * identified by the pair of source ID and license type. The p-prefixed properties return exactly
 * the placeholder names the insert, update and existence texts use, so binding by them keeps both
 * sides in step. The update changes nothing when the pair has no row, so Sql_Is_Exist tells
 * whether the pair already exists.
 */
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Sys_License
    {
        public static string pLicType
        { get { return "@xLicType"; } }

        public static string pLicSourceID
        { get { return "@xLicSourceID"; } }

        public static string pLicCode
        { get { return "@xLicCode"; } }

        public static string pLicStatus
        { get { return "@xLicStatus"; } }

        public static string pLicEvalInfo
        { get { return "@xLicEvalInfo"; } }

		/// <summary>
		/// -- pLicType,pLicSourceID,pLicCode,pLicStatus,pLicEvalInfo
		/// </summary>
		public static string Insert_Sys_license
        {
            get
            {
                // xCrDate comes from the server clock through GETDATE(); xLastUpdateDate is not
                // set by this insert.
                return "INSERT INTO dbo.fxtb_System_Lic (xCrDate,xLicType,xLicSourceID,xLicCode,xLicStatus,xLicEvalInfo) VALUES (GETDATE(),@xLicType,@xLicSourceID,@xLicCode,@xLicStatus,@xLicEvalInfo);";
            }
        }

        /// <summary>
        /// -- pLicStatus,pLicEvalInfo,pLicCode,pLicSourceID,pLicType
        /// </summary>
        public static string Update_Sys_license
        {
            get
            {
                return @"UPDATE dbo.fxtb_System_Lic WITH (ROWLOCK) 
									SET xLicStatus = @xLicStatus 
									,xLicEvalInfo = @xLicEvalInfo 
									,xLastUpdateDate = GETDATE() 
									,xLicCode = @xLicCode
									WHERE xLicSourceID = @xLicSourceID AND xLicType = @xLicType;";
            }
        }

        /// <summary>
        /// -- pLicSourceID,pLicType
        /// </summary>
        public static string Sql_Is_Exist
        {
            get
            {
                // COUNT makes this return exactly one row, 1 when the pair has any row and 0
                // otherwise.
                return @"SELECT CASE WHEN COUNT(xLicSourceID) > 0 THEN 1 ELSE 0 END xIsExist 
												FROM dbo.fxtb_System_Lic WITH (NOLOCK) 
												WHERE xLicSourceID = @xLicSourceID AND xLicType = @xLicType;";
            }
        }
    }
}
