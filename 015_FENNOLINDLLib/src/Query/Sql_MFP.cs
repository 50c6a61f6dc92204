/*
 * Holds SQL that finds users by their xMfpSyncID value.
 */
namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_MFP
    {
        public static string Sql_Get_User_ByMFPSyncID
        {
            get
            {
                return @"SELECT xUserName, xMfpSyncID
						FROM dbo.fxtb_Users
						WHERE xMfpSyncID = @xParam;";
            }
        }
    }
}
