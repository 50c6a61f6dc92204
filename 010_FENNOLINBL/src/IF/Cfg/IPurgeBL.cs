/*
 * Declares purge profile writes and purge runs. ExePurge returns nothing, while
 * PopulatePurgeRecord and ExePurgeByMsg return untyped rows. Each of these three takes an isDebug
 * flag.
 */
using FENNOLIN.Entity.Cfg;
using System.Collections.Generic;

namespace FENNOLIN.BL.IF.Cfg {
    public interface IPurgeBL {
		void CreateProfile(PurgeProfile obj);
		void UpdateProfile(PurgeProfile obj);
		void UpdateProfileInclChild(PurgeProfile obj);
		void ExePurge(string sigCode, bool isDebug);
        IEnumerable<object> PopulatePurgeRecord(string sigCode, bool isDebug);
        IEnumerable<object> ExePurgeByMsg(long userID, long userMsgID, long msgID, bool delPermanent, bool isDebug);
        /// <summary>
        /// Both log cleanup calls take no arguments and return an int.
        /// </summary>
        int PurgeActionTrail();
		int PurgeErrLogs();
	}
}
