using FENNOLIN.BL;
using FENNOLIN.Entity.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.BL.UT;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace FENNOLIN.BP {
    /// <summary>
    /// Base manager class is an base class for all sub manager in this layer to share same varialbe and method, and create entity
    /// It is an abstract class, all business manager should inherit this class
    /// </summary>
    public abstract class BaseManager {
        #region Protected Variables
        /// <summary>
        /// Stays 0 when the parameterless constructor is used.
        /// </summary>
        protected long _UserID;       // current login user ID
        protected DbConnectionString _ConnStr;
        protected string _IPAddress = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Base Manager constructer
        /// </summary>
        public BaseManager() {
            _ConnStr = new DbConnectionString(true);
        }
        public BaseManager(long userID, string ipAddr) {
            _ConnStr = new DbConnectionString(true);
            _UserID = userID;
            _IPAddress = ipAddr;
        }
        /// <summary>
        /// Uses the caller's connection string rather than building a new one as the other
        /// constructors do.
        /// </summary>
        public BaseManager(long userID, string ipAddr, DbConnectionString connStr) {
            _ConnStr = connStr;
            _UserID = userID;
            _IPAddress = ipAddr;
        }

        #endregion
    }
}
