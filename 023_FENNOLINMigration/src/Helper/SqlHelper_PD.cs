/*
 * Builds the T-SQL statements that seed seven email-sending configuration keys for user 2001 in
 * fxtb_Users_Cfg, and returns them without running them. Each statement checks for its own key
 * before inserting it, so the statements are independent of each other and can be run in any order
 * or run again.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper {
    public static partial class SqlHelper_PD {
        /// <summary>Script to seed email configuration variables in Users configuration.</summary>
        /// <returns>List of Scripts.</returns>
        public static List<string> SeedEmailSendUsersConfig() {
            try {
                // Each string checks for the same user and key it then inserts, so a key that is
                // already there is left alone. For example, if user 2001 already has an
                // EMAIL.SEND.PORT row holding a value, that statement inserts nothing and the
                // value stays. A missing key is added with xIsSet 0 and an empty xValue.
                return new List<string> { @"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID=2001 AND xConfigID='EMAIL.SEND.AUTH.PWD') 
                                        INSERT INTO fxtb_Users_Cfg (xUserId, xConfigID, xIsSet, xValue) VALUES (2001, 'EMAIL.SEND.AUTH.PWD', 0, '')",
                                          @"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID=2001 AND xConfigID='EMAIL.SEND.AUTH.USERNAME') 
                                        INSERT INTO fxtb_Users_Cfg (xUserId, xConfigID, xIsSet, xValue) VALUES (2001, 'EMAIL.SEND.AUTH.USERNAME', 0, '')",
                                          @"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID = 2001 AND xConfigID = 'EMAIL.SEND.DEFAULT.CREDENTIAL.ON')
                                        INSERT INTO fxtb_Users_Cfg(xUserId, xConfigID, xIsSet, xValue) VALUES(2001, 'EMAIL.SEND.DEFAULT.CREDENTIAL.ON', 0, '')",
                                          @"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID = 2001 AND xConfigID = 'EMAIL.SEND.PORT')
                                        INSERT INTO fxtb_Users_Cfg(xUserId, xConfigID, xIsSet, xValue) VALUES(2001, 'EMAIL.SEND.PORT', 0, '')",
                                          @"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID = 2001 AND xConfigID = 'EMAIL.SEND.SERVER')
                                        INSERT INTO fxtb_Users_Cfg(xUserId, xConfigID, xIsSet, xValue) VALUES(2001, 'EMAIL.SEND.SERVER', 0, '')",
                                          @"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID = 2001 AND xConfigID = 'EMAIL.SEND.SSL.ON')
                                        INSERT INTO fxtb_Users_Cfg(xUserId, xConfigID, xIsSet, xValue) VALUES(2001, 'EMAIL.SEND.SSL.ON', 0, '')",
                                          @"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID = 2001 AND xConfigID = 'EMAIL.SEND.TIMEOUT')
                                        INSERT INTO fxtb_Users_Cfg(xUserId, xConfigID, xIsSet, xValue) VALUES(2001, 'EMAIL.SEND.TIMEOUT', 0, '')" };
            } catch {
                // A bare throw rethrows the caught exception unchanged and keeps its original
                // stack trace for the caller.
                throw;
            }
        }
    }
}
