/*
 * Holds T-SQL for reading one action-trail or error-log row by key and for stepping to its
 * neighbour; each statement takes one @xParam key.
 */
namespace FENNOLIN.DL.Lib.Query {
    public static class Sql_Log {
        public static string Sql_Get_ActionTrail_ByID {
            get { return "SELECT * FROM dbo.fxvw_ActionTrail_Summary WHERE xLogID = @xParam;"; }
        }

        /// <summary>
        /// A strict greater-than with ascending order picks the next higher xLogID, so gaps in ids
        /// are skipped and the last entry returns no row; the Prev and error-log pairs mirror this.
        /// </summary>
        public static string Sql_Get_NextActionTrail {
            get { return "SELECT TOP 1 * FROM dbo.fxvw_ActionTrail_Summary WHERE xLogID > @xParam ORDER BY xLogID;"; }
        }

        public static string Sql_Get_PrevActionTrail {
            get { return "SELECT TOP 1 * FROM dbo.fxvw_ActionTrail_Summary WHERE xLogID < @xParam ORDER BY xLogID DESC;"; }
        }

        public static string Sql_Get_ErrorLog_ByID {
            get { return "SELECT * FROM fxtb_ErrLog WITH(NOLOCK) WHERE xRecUID = @xParam;"; }
        }

        public static string Sql_Get_NextErrorLog {
            get { return "SELECT TOP 1 * FROM dbo.fxtb_ErrLog WHERE xRecUID > @xParam ORDER BY xRecUID;"; }
        }

        public static string Sql_Get_PrevErrorLog {
            get { return "SELECT TOP 1 * FROM dbo.fxtb_ErrLog WHERE xRecUID < @xParam ORDER BY xRecUID DESC;"; }
        }
    }
}
