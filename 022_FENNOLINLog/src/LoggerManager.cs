/*
 * Records application events in a database through stored procedures and mirrors them to a log4net
 * logger. Action-trail calls first run the respond procedure to learn whether the action ID is
 * flagged as an error and which message goes with it, then insert the trail row; the two
 * LogActionTrail variants then throw a GARTEVIOException when the flag was set. Message-history
 * calls check and normalise the secondary user ID before inserting a history row. Error calls
 * write the exception to log4net and then to an error-log procedure, using either the caller's
 * connection or one built on the spot. The methods read and write no shared state apart from the
 * logger.
 */
using System;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using System.Data;
using FENNOLIN;

namespace FENNOLIN.Log
{
    using log4net;

    /// <summary>
    /// System Logger
    /// </summary>
    public static class LoggerManager
    {
        #region Global Variables

        /// <summary>
        /// A single static log4net logger, named after this class, receives every debug and error
        /// line written by the methods below.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(LoggerManager));

        #endregion

        #region Private members

        /// <summary>
        /// Flag for action respond error
        /// </summary>
        private static bool _IsError = false;
        /// <summary>
        /// Returned message of action respond
        /// </summary>
        private static string _ActionMessage = string.Empty;

        #endregion 

        #region Public members

        /// <summary>
        /// Create action trail log
        /// </summary>
        /// <param name="connStr"></param>
        /// <param name="actionID"></param>
        /// <param name="userID"></param>
        /// <param name="secUserID"></param>
        /// <param name="sourceID"></param>
        /// <param name="ipAddr"></param>
        /// <param name="args"></param>
        public static void LogActionTrail(DbConnectionString connStr, int actionID, Int64 userID, string secUserID, string sourceID, string ipAddr, params object[] args)
        {
            // Initial values are replaced by Respond's out parameters before they are read.
            string actionMsg = string.Empty;
            bool isError = false;

            try
            {
                // Action ID 888888 returns before any logging or database call, so the finally
                // block still writes the End debug line but no trail row is inserted and no
                // exception is raised.
                if (actionID == 888888)
                    return;

                log.DebugFormat("[LogActionTrail]Begin : ActionID={0}", actionID);
                
                //Respond action
                Respond(actionID, connStr, out isError, out actionMsg);

                // The message returned by the respond procedure is used as a composite format
                // string filled from args. For example, a message "Order {0} failed" with args
                // ("A1") becomes "Order A1 failed". A placeholder index beyond args raises a
                // FormatException, which the generic catch logs and rethrows, and then no trail
                // row is written.
                actionMsg = string.Format(actionMsg, args);
                //Log action
                CreateActionLog(userID, secUserID, sourceID, actionID, ipAddr, connStr);
                // The trail row is inserted before the error flag is checked, so an action flagged
                // as an error is still recorded before the exception is thrown.
                log.DebugFormat("[LogActionTrail]Respond: {0}", isError);
                
                //Throw action message if error
                if (isError)
                    throw new GARTEVIOException(actionID, actionMsg, true, args);
            }
            catch (GARTEVIOException gartevioEx)
            {
                log.Error(string.Format("[LogActionTrail]Action Trail Error. {0}: {1}", gartevioEx.ErrorCode, gartevioEx.Description), gartevioEx);
                // Rethrowing with "throw gartevioEx" restarts the stack trace at this line, so the
                // original throw site is lost from the trace.
                throw gartevioEx;
            }
            catch (System.Exception ex)
            {
                // Any non-GARTEVIO failure, including one from Respond or CreateActionLog, is
                // logged here and passed on to the caller.
                log.Error("[LogActionTrail]Error", ex);
                throw ex;
            }
            finally
            {
                log.Debug("[LogActionTrail]End");
            }
        }
        /// <summary>
        /// Create action trail log
        /// </summary>
        /// <param name="connStr"></param>
        /// <param name="actionID"></param>
        /// <param name="userID"></param>
        /// <param name="secUserID"></param>
        /// <param name="sourceID"></param>
        /// <param name="ipAddr"></param>
        /// <param name="customMsg"></param>
        public static void LogActionTrailCustom(DbConnectionString connStr, int actionID, Int64 userID, string secUserID, string sourceID, string ipAddr, string customMsg)
        {
            // Same flow as LogActionTrail, except that the caller's text is stored as the custom
            // message and the respond message is not formatted.
            string actionMsg = string.Empty;
            bool isError = false;

            try
            {
                // Returns early for 888888 exactly as in LogActionTrail.
                if (actionID == 888888)
                    return;

                log.DebugFormat("[LogActionTrail]Begin : ActionID={0}", actionID);

                //Respond action
                Respond(actionID, connStr, out isError, out actionMsg);
                //Log action
                CreateActionLog(userID, secUserID, sourceID, actionID, ipAddr, connStr, customMsg);
                // The custom message has already been stored in the trail row by this point,
                // whatever the error flag says.
                log.DebugFormat("[LogActionTrail]Respond: {0}", isError);

                //Throw action message if error
                if (isError)
                    throw new GARTEVIOException(actionID, actionMsg, true);
            }
            catch (GARTEVIOException gartevioEx)
            {
                log.Error(string.Format("[LogActionTrail]Action Trail Error. {0}: {1}", gartevioEx.ErrorCode, gartevioEx.Description), gartevioEx);
                throw gartevioEx;
            }
            catch (System.Exception ex)
            {
                // Logged and rethrown, so the caller sees database or parameter failures.
                log.Error("[LogActionTrail]Error", ex);
                throw ex;
            }
            finally
            {
                log.Debug("[LogActionTrail]End");
            }
        }
        /// <summary>
        /// Enum convenience overload: the enum value is cast to its integer action ID and handled
        /// by the int overload.
        /// </summary>
        public static void LogActionSessionTrail(DbConnectionString connStr, ActionSessionTrailType action, Int64 userID, string secUserID, string sourceID, string ipAddr)
        {
            LogActionSessionTrail(connStr, (int)action, userID, secUserID, sourceID, ipAddr);
        }

        /// <summary>
        /// Create action trail log
        /// </summary>
        /// <param name="actionID"></param>
        /// <param name="userID"></param>
        /// <param name="secUserID"></param>
        /// <param name="sourceID"></param>
        /// <param name="ipAddr"></param>
        public static void LogActionSessionTrail(DbConnectionString connStr, int actionID, Int64 userID, string secUserID, string sourceID, string ipAddr)
        {
            // Only Respond writes to this message, and nothing reads it afterwards.
            string actionMsg = string.Empty;
            bool isError = false;

            try
            {
                // Action ID 888888 is skipped here as in the other trail methods.
                if (actionID == 888888)
                    return;

                log.DebugFormat("[LogActionTrail]Begin : ActionID={0}", actionID);
               
                //Respond action
                Respond(actionID, connStr, out isError, out actionMsg);
                //Log action
                CreateActionLog(userID, secUserID, sourceID, actionID, ipAddr, connStr);
                // Unlike the other trail methods, the error flag is only logged and never turned
                // into an exception.
                log.DebugFormat("[LogActionTrail]Respond: {0}", isError);
            }
            catch (GARTEVIOException gartevioEx)
            {
                // A GARTEVIOException is logged and rethrown.
                log.Error(string.Format("[LogActionTrail]Action Trail Error. {0}: {1}", gartevioEx.ErrorCode, gartevioEx.Description), gartevioEx);
                throw gartevioEx;
            }
            catch (System.Exception ex)
            {
                // Any other exception is logged and not rethrown, so a failing respond or insert
                // call returns normally to the caller.
                log.Error("[LogActionTrail]Error", ex);
            }
            finally
            {
                log.Debug("[LogActionTrail]End");
            }
        }

        /// <summary>
        /// Log action.
        /// </summary>
        /// <param name="actionID"></param>
        /// <param name="priUserID"></param>
        /// <param name="secUserID"></param>
        /// <param name="extraInfo"></param>
        /// <param name="messageID"></param>
        /// <param name="connStr"></param>
        public static void LogMessageHistory(int actionID, Int64 priUserID, string secUserID, string extraInfo, Int64 messageID, DbConnectionString connStr)
        {
            // Both argument checks run outside the try block, so these ArgumentExceptions reach
            // the caller without being written to log4net.
            if (secUserID == null)
            {
                throw new ArgumentException("Secondary user ID cannot be null. Action not recorded", "secUserID");
            }

            if (extraInfo == null)
            {
                throw new ArgumentException("Extra info cannot be null. Action not recorded", "extraInfo");
            }

            try
            {
                // Action ID 0 records nothing and raises no error, but the finally block still
                // writes the End debug line.
                if (actionID != 0)
                {
                    //Parsing _SecUser
                    Int64 _num;
                    // A secondary user ID that does not parse as a 64-bit integer is stored as 0.
                    // For example, "42" is stored as 42, while "abc" or "" is stored as 0.
                    if (!Int64.TryParse(secUserID, out _num))
                    {
                        secUserID = "0";
                    }
                    log.DebugFormat("[LogMsgHistory]Begin: ActionID={0}", actionID);
                    //Log action
                    CreateMsgHistory(actionID, priUserID, Convert.ToInt64(secUserID), extraInfo, messageID, connStr);
                }
            }
            catch (System.Exception ex)
            {
                // Failures from the history insert are logged with their full text and rethrown.
                log.ErrorFormat("[LogMsgHistory]Error {0}", ex);
                throw ex;
            }
            finally
            {
                log.DebugFormat("[LogMsgHistory]End: ActionID={0}", actionID);
            }
        }

        /// <summary>
        /// Log System error.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="errGroup"></param>
        /// <param name="errLevel"></param>
        public static void LogError(System.Exception ex, ErrorGroup errGroup, ErrorLevel errLevel)
        {
            // Overload without a connection argument: it builds its own DbConnectionString with
            // the constructor argument true.
            try
            {
                log.Error("[LogError]", ex);
                // Blank Source or StackTrace values become empty strings. For example, an
                // exception created but never thrown has a null StackTrace, which is stored as "".
                CreateErrLog(ex.Message, ex.ToString(), errGroup, errLevel, string.IsNullOrWhiteSpace(ex.Source) ? string.Empty : ex.Source, string.IsNullOrWhiteSpace(ex.StackTrace) ? string.Empty : ex.StackTrace, new DbConnectionString(true));
            }
            catch (System.Exception e)
            {
                // If the database write fails, the original exception is logged a second time and
                // the storage failure, not the original, is thrown to the caller.
                log.Error("[LogError]Exception thrown. ", ex);
                throw e;
            }
        }
        /// <summary>
        /// Log GARTEVIO System error.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="errGroup"></param>
        /// <param name="errLevel"></param>
        public static void LogError(GARTEVIOException ex, ErrorGroup errGroup, ErrorLevel errLevel)
        {
            try
            {
                // Only the inner exception goes to log4net alongside Description, so the
                // GARTEVIOException's own trace appears only in the database row.
                log.Error(string.Format("[LogError] {0}", ex.Description), ex.InnerException);
                // Description, not Message, becomes the stored error message, and ToString
                // supplies the detail text.
                CreateErrLog(ex.Description, ex.ToString(), errGroup, errLevel, string.IsNullOrWhiteSpace(ex.Source) ? string.Empty : ex.Source, string.IsNullOrWhiteSpace(ex.StackTrace) ? string.Empty : ex.StackTrace, new DbConnectionString(true));
            }
            catch (System.Exception e)
            {
                // The original exception is logged here, while the caller receives the storage
                // failure.
                log.Error("[LogError]Exception thrown. ", (System.Exception)ex);
                throw e;
            }
        }
        /// <summary>
        /// Defaults: group LOG and level EXECUTE.
        /// </summary>
        public static void LogError(DbConnectionString connStr, System.Exception ex) { LogError(connStr, ex, ErrorGroup.LOG, ErrorLevel.EXECUTE); }

        /// <summary>
        /// Level defaults to EXECUTE.
        /// </summary>
        public static void LogError(DbConnectionString connStr, System.Exception ex, ErrorGroup errGroup) { LogError(connStr, ex, errGroup, ErrorLevel.EXECUTE); }

        /// <summary>
        /// Log System error.
        /// </summary>
        /// <param name="connStr"></param>
        /// <param name="ex"></param>
        /// <param name="errGroup"></param>
        /// <param name="errLevel"></param>
        public static void LogError(DbConnectionString connStr, System.Exception ex, ErrorGroup errGroup, ErrorLevel errLevel)
        {
            try
            {
                log.Error("[LogError]", ex);
                // Same as the connectionless overload, but the row is written through the caller's
                // connection.
                CreateErrLog(ex.Message, ex.ToString(), errGroup, errLevel, string.IsNullOrWhiteSpace(ex.Source) ? string.Empty : ex.Source, string.IsNullOrWhiteSpace(ex.StackTrace) ? string.Empty : ex.StackTrace, connStr);
            }
            catch (System.Exception e)
            {
                // The original exception is logged and the database failure is rethrown.
                log.Error("[LogError]Exception thrown. ", ex);
                throw e;
            }
        }
        /// <summary>
        /// Log GARTEVIO System error.
        /// </summary>
        /// <param name="connStr"></param>
        /// <param name="ex"></param>
        /// <param name="errGroup"></param>
        /// <param name="errLevel"></param>
        public static void LogError(DbConnectionString connStr, GARTEVIOException ex, ErrorGroup errGroup, ErrorLevel errLevel)
        {
            try
            {
                log.Error(string.Format("[LogError] {0}", ex.Description), ex.InnerException);
                // The GARTEVIO variant stores Description as the message and writes through the
                // caller's connection.
                CreateErrLog(ex.Description, ex.ToString(), errGroup, errLevel, string.IsNullOrWhiteSpace(ex.Source) ? string.Empty : ex.Source, string.IsNullOrWhiteSpace(ex.StackTrace) ? string.Empty : ex.StackTrace, connStr);
            }
            catch (System.Exception e)
            {
                // Description is added to the log text so the original error can be identified
                // when storing it fails.
                log.Error(string.Format("[LogError]Exception thrown. {0}.",ex.Description), (System.Exception)ex);
                throw e;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///  Insert into action / session log
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="secUserID"></param>
        /// <param name="sourceID"></param>
        /// <param name="actionID"></param>
        /// <param name="ipAddr"></param>
        /// <param name="connStr"></param>
        /// <param name="customMsg"></param>
        private static void CreateActionLog(Int64 userID, string secUserID, string sourceID, Int32 actionID, string ipAddr, DbConnectionString connStr, string customMsg = "")
        {
            // Builds the parameters for the action-trail insert and runs the procedure once, with
            // no result read back.
            try
            {
                DataParameterCollection _CreateActionLog_DpCol = new DataParameterCollection(new DataParameter[] { });

                _CreateActionLog_DpCol.Add(new InputDataParameter(SP_fxsp_ActionTrailLog_cr.pPriUserID, userID, DbType.Int64));
                // The secondary user and source IDs arrive as strings but are declared Int64. Each
                // starts as DBNull and gets the string value only when it is not blank, so null,
                // "" or "  " are stored as database null.
                _CreateActionLog_DpCol.Add(new InputDataParameter(SP_fxsp_ActionTrailLog_cr.pSecUserID, DBNull.Value, DbType.Int64));
                if (!string.IsNullOrWhiteSpace(secUserID))
                    _CreateActionLog_DpCol[SP_fxsp_ActionTrailLog_cr.pSecUserID].Value = secUserID;
                _CreateActionLog_DpCol.Add(new InputDataParameter(SP_fxsp_ActionTrailLog_cr.pActionSourceID, DBNull.Value, DbType.Int64));
                if (!string.IsNullOrWhiteSpace(sourceID))
                    _CreateActionLog_DpCol[SP_fxsp_ActionTrailLog_cr.pActionSourceID].Value = sourceID;
                _CreateActionLog_DpCol.Add(new InputDataParameter(SP_fxsp_ActionTrailLog_cr.pActionID, actionID, DbType.Int32));
                // The IP address is passed as given, with a declared size of 25.
                _CreateActionLog_DpCol.Add(new InputDataParameter(SP_fxsp_ActionTrailLog_cr.pActionIPAddr, ipAddr, DbType.String, 25));
                // The custom message defaults to "", which stays DBNull, so only
                // LogActionTrailCustom can store non-blank text here; its declared size is 200.
                _CreateActionLog_DpCol.Add(new InputDataParameter(SP_fxsp_ActionTrailLog_cr.pCustomMessage, DBNull.Value, DbType.String, 200));
                if (!string.IsNullOrWhiteSpace(customMsg))
                    _CreateActionLog_DpCol[SP_fxsp_ActionTrailLog_cr.pCustomMessage].Value = customMsg;

                DbUtil.ExecuteSP(SP_fxsp_ActionTrailLog_cr.SP_Name, _CreateActionLog_DpCol, connStr);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Respond action
        /// </summary>
        /// <param name="actionID"></param>
        /// <param name="connStr"></param>
        /// <param name="isError"></param>
        /// <param name="actionMsg"></param>
        private static void Respond(int actionID, DbConnectionString connStr, out bool isError, out string actionMsg)
        {
            // Runs the respond procedure for one action ID and reads its two output parameters
            // into isError and actionMsg; both are set only when the call succeeds.
            try
            {
                //Generate call respond action store procedure
                DataParameterCollection _Respond_DpCol = new DataParameterCollection(new DataParameter[] { });

                _Respond_DpCol.Add(new InputDataParameter(SP_fxsp_ActionTrail_Respond.pActionID, actionID, DbType.Int32));
                // The output parameters start as null and are filled by DbUtil.ExecuteSP after the
                // procedure runs.
                _Respond_DpCol.Add(new OutputDataParameter(SP_fxsp_ActionTrail_Respond.pIsActionError, null, DbType.Boolean));
                _Respond_DpCol.Add(new OutputDataParameter(SP_fxsp_ActionTrail_Respond.pReturnActionMsg, null, DbType.String, 255));

                //Call action respond sp
                DbUtil.ExecuteSP(SP_fxsp_ActionTrail_Respond.SP_Name, _Respond_DpCol, connStr);

                // Convert.ToBoolean accepts a boolean, a number or a "True"/"False" string, and
                // throws for anything else it cannot convert.
                isError = Convert.ToBoolean(_Respond_DpCol[SP_fxsp_ActionTrail_Respond.pIsActionError].Value);
                // The message output is converted with ToString, so a null value here throws and
                // the exception propagates to the trail method's catch.
                actionMsg = _Respond_DpCol[SP_fxsp_ActionTrail_Respond.pReturnActionMsg].Value.ToString();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Create a message action history
        /// </summary>
        /// <param name="actionID"></param>
        /// <param name="priUserID"></param>
        /// <param name="secUserID"></param>
        /// <param name="extraInfo"></param>
        /// <param name="messageID"></param>
        /// <param name="connStr"></param>
        private static void CreateMsgHistory(int actionID, Int64 priUserID, Int64 secUserID, string extraInfo, Int64 messageID, DbConnectionString connStr)
        {
            // Inserts one message-history row through the history procedure, with the secondary
            // user ID already converted to a number by LogMessageHistory.
            try
            {
                //Generate call message history store procedure
                DataParameterCollection _CreateMsgHistory_DpCol = new DataParameterCollection(new DataParameter[] { });

                _CreateMsgHistory_DpCol.Add(new InputDataParameter(SP_fxsp_Msg_History_cr.pActionID, actionID, DbType.Int32));
                // Extra info is declared with a size of 4000 characters.
                _CreateMsgHistory_DpCol.Add(new InputDataParameter(SP_fxsp_Msg_History_cr.pExtraInfo, extraInfo, DbType.String, 4000));
                _CreateMsgHistory_DpCol.Add(new InputDataParameter(SP_fxsp_Msg_History_cr.pMessageID, messageID, DbType.Int64));
                _CreateMsgHistory_DpCol.Add(new InputDataParameter(SP_fxsp_Msg_History_cr.pPriUserID, priUserID, DbType.Int64));
                _CreateMsgHistory_DpCol.Add(new InputDataParameter(SP_fxsp_Msg_History_cr.pSecUserID, secUserID, DbType.Int64));
                DbUtil.ExecuteSP(SP_fxsp_Msg_History_cr.SP_Name, _CreateMsgHistory_DpCol, connStr);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Log system error.
        /// </summary>
        /// <param name="errMsg"></param>
        /// <param name="errDetails"></param>
        /// <param name="errGroup"></param>
        /// <param name="errLevel"></param>
        /// <param name="sourceFile"></param>
        /// <param name="stackTrace"></param>
        /// <param name="connStr"></param>
        private static void CreateErrLog(string errMsg, string errDetails, ErrorGroup errGroup, ErrorLevel errLevel, string sourceFile, string stackTrace, DbConnectionString connStr)
        {
            // Writes one error-log row. The enum values are stored by their names, for example
            // ErrorGroup.LOG is stored as the text "LOG".
            try
            {
                DataParameterCollection _CreateErrLog_Col = new DataParameterCollection(new DataParameter[] { });

                // Declared sizes: message 500, details 1000, group 50, level 25, source 255, stack
                // trace 4000.
                _CreateErrLog_Col.Add(new InputDataParameter(SP_fxsp_ErrLog_cr.pErrMsg, errMsg, DbType.String, 500));
                _CreateErrLog_Col.Add(new InputDataParameter(SP_fxsp_ErrLog_cr.pErrDetail, errDetails, DbType.String, 1000));
                _CreateErrLog_Col.Add(new InputDataParameter(SP_fxsp_ErrLog_cr.pErrGroup, errGroup.ToString(), DbType.String, 50));
                _CreateErrLog_Col.Add(new InputDataParameter(SP_fxsp_ErrLog_cr.pErrLevel, errLevel.ToString(), DbType.String, 25));
                _CreateErrLog_Col.Add(new InputDataParameter(SP_fxsp_ErrLog_cr.pSourceFile, sourceFile, DbType.String, 255));
                _CreateErrLog_Col.Add(new InputDataParameter(SP_fxsp_ErrLog_cr.pStackTrace, stackTrace, DbType.String, 4000));

                // The error row is written through whichever connection the calling LogError
                // overload supplied.
                DbUtil.ExecuteSP(SP_fxsp_ErrLog_cr.SP_Name, _CreateErrLog_Col, connStr);
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        #endregion
    }
}
