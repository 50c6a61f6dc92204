/*
 * Keeps the state a derived business-logic class starts with: the acting user's ID, the caller's
 * IP address and the database connection string, with the result ID reset to zero.
 */
using FENNOLIN.DL.DC;

namespace FENNOLIN.BL
{
    public abstract class BaseBL
    {
        #region Protected attributes

        protected long _UserID;
        protected int _ResultID;
        protected DbConnectionString _ConnStr;
        protected string _IPAddr = string.Empty;

        #endregion


        public BaseBL(long userID, string ipAddr, DbConnectionString connStr)
        {
            _UserID = userID;
            _IPAddr = ipAddr;
            _ResultID = 0;
            _ConnStr = connStr;
        }
    }
}
