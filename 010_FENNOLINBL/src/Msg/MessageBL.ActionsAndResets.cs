/*
 * Runs message-related stored procedures for the MessageBL partial class: barcode insert,
 * dial-string and status updates, message and transaction actions, read marks, folder moves, queue
 * and schedule resets, and the schedule query. Each method builds a DataParameterCollection of
 * typed inputs and runs it on _ConnStr through DbUtil.ExecuteSP, or through DbUtil.Query when rows
 * must come back. Failures are logged with LoggerManager.LogError under a group and level, then
 * rethrown unchanged. Methods that declare a ResultID output store it in the shared _ResultID
 * field, and their finally blocks write an action-trail entry with _UserID and _IPAddr when that
 * value is positive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Polly;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Log;
using FENNOLIN.Entity.Msg;
using FENNOLIN;

namespace FENNOLIN.BL.Msg
{
    public partial class MessageBL : BaseBL, IMessageBL
    {
        #region BarCode
        /// <summary>
        /// Inserts one barcode row for a message. It declares no output parameter, so it never
        /// changes _ResultID and writes no action trail; errors are logged at the Low level.
        /// </summary>
        public void CreateBarCode(BarCode obj)
        {
            try
            {
                // The declared sizes cap the value at 3000 characters and the barcode type at 50,
                // matching what the procedure accepts.
                DataParameterCollection dpc = new DataParameterCollection
                                                            {
                                                                new InputDataParameter(SP_fxsp_Msg_BarCode_cr.pMessageID, obj.MessageID, DbType.Int64),
                                                                new InputDataParameter(SP_fxsp_Msg_BarCode_cr.pAppearInPage, obj.AppearInPage, DbType.Int32),
                                                                new InputDataParameter(SP_fxsp_Msg_BarCode_cr.pBarCodeValue, obj.BarCodeValue, DbType.String, 3000),
                                                                new InputDataParameter(SP_fxsp_Msg_BarCode_cr.pBarCodeType, obj.BarCodeType, DbType.String, 50)
                                                            };
                // Map parameters

                DbUtil.ExecuteSP(SP_fxsp_Msg_BarCode_cr.SP_Name, dpc, _ConnStr);
            }
            catch (System.Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_BarCode, ErrorLevel.Low);
                throw;
            }
        }
        #endregion BarCode

        #region Message State

        /// <summary>
        /// Writes a new fax dial string, up to 100 characters, for one transaction identified by
        /// TransactID. It has no result output and writes no action trail.
        /// </summary>
        public void UpdateDialString(Transact obj)
        {
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                                                            {
                                                                new InputDataParameter(SP_fxsp_Msg_DialStr_upd.pMsgTransactID, obj.TransactID, DbType.Int64),
                                                                new InputDataParameter(SP_fxsp_Msg_DialStr_upd.pFaxDialString, obj.FaxDialString, DbType.String, 100)
                                                            };
                // Map parameters

                DbUtil.ExecuteSP(SP_fxsp_Msg_DialStr_upd.SP_Name, dpc, _ConnStr);
            }
            catch (System.Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_UpdateDialString, ErrorLevel.Medium);
                throw;
            }
        }

        /// <summary>
        /// Updates a transmit row's status and current page. The page number comes from the
        /// AdditionalInfo entry keyed "CurrentPageNo" and is trimmed before it is bound as an Int32
        /// parameter. A null entry makes Trim throw while the parameters are built, before the
        /// procedure runs, and that error is logged and rethrown like any database error.
        /// </summary>
        public void UpdateXmitStatus(Transmit obj)
        {
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                                                            {
                                                                new InputDataParameter(SP_fxsp_Msg_Status_Transmit_upd.pMsgTransmitID, obj.TransmitID, DbType.Int64),
                                                                new InputDataParameter(SP_fxsp_Msg_Status_Transmit_upd.pTransmitStatus, obj.TransmitStatus, DbType.Int32),
                                                                new InputDataParameter(SP_fxsp_Msg_Status_Transmit_upd.pCurrPageNo, obj.AdditionalInfo["CurrentPageNo"].Trim(), DbType.Int32)
                                                            };
                // Map parameters

                DbUtil.ExecuteSP(SP_fxsp_Msg_Status_Transmit_upd.SP_Name, dpc, _ConnStr);
            }
            catch (System.Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_UpdateXmitStatus, ErrorLevel.Medium);
                throw;
            }
        }

        /// <summary>
        /// Takes plain values rather than an entity and passes the creation date, transaction ID,
        /// status ID and workflow-reported status to the transaction status update procedure. Its
        /// errors are logged under the Transact group rather than a Message one.
        /// </summary>
        public void UpdateMsgOnFatal(long xsactID, int statusID, DateTime createDT, int xsactWFRStatus)
        {
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                                                            {
                                                                new InputDataParameter(SP_fxsp_Msg_Status_Transact_upd.pCrDate, createDT, DbType.DateTime),
                                                                new InputDataParameter(SP_fxsp_Msg_Status_Transact_upd.pMsgTransactID, xsactID, DbType.Int64),
                                                                new InputDataParameter(SP_fxsp_Msg_Status_Transact_upd.pStatusID, statusID, DbType.Int32),
                                                                new InputDataParameter(SP_fxsp_Msg_Status_Transact_upd.pXsactCurrStatusFromWFR, xsactWFRStatus, DbType.Int32)
                                                            };
                // Map parameters
                
                DbUtil.ExecuteSP(SP_fxsp_Msg_Status_Transact_upd.SP_Name, dpc, _ConnStr);
            }
            catch (System.Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Transact_UpdateMsgOnFatal, ErrorLevel.Medium);
                throw;
            }
        }

        #endregion Message State

        #region Action
        /// <summary>
        /// Execute message action
        /// </summary>
        /// <param name="actionID"></param>
        /// <param name="msgID"></param>
        /// <param name="executeBy"></param>
        /// <param name="executeTo"></param>
        /// <param name="userMsgID"></param>
        public string ExeMsgAction(int actionID, long msgID, long executeBy, long executeTo, long userMsgID)
        {
            // The public wrapper discards the result rows and keeps only the approver ID and the
            // _ResultID that the private overload sets.
            string ret = string.Empty;
            long sendApproverUserID = 0;
            IEnumerable<object> result;
            
            // This call must finish before _ResultID is read below, because the private overload
            // is what fills that shared field from the procedure's output.
            ExeMsgAction(actionID, msgID, executeBy, executeTo, userMsgID, out result, out sendApproverUserID);

            // Only action 6 produces text, as "approver|result"; for example an approver of 1234
            // and a result of 57 give "1234|57". Every other action ID returns string.Empty, even
            // when it succeeds.
            if (actionID == 6)
            {
                ret = string.Format("{0}|{1}", sendApproverUserID.ToString(), _ResultID.ToString());
            }
            
            return ret;
        }

        /// <summary>
        /// Execute Cancel message action
        /// </summary>
        /// <param name="msgID"></param>
        /// <param name="executeBy"></param>
        /// <param name="userMsgID"></param>
        /// <returns></returns>
        public IEnumerable<object> ExeCancelMsgAction(long msgID, long executeBy, long userMsgID)
        {
            // Fixes the action ID at 4 and the target user at 0, and returns the rows the
            // procedure yields for a cancel. The approver output is read but dropped.
            IEnumerable<object> result;
            long sendApproverUserID = 0;
            
            ExeMsgAction(4/*Cancel*/, msgID, executeBy, 0, userMsgID, out result, out sendApproverUserID);

            return result;
        }

        /// <summary>
        /// Shared worker for both public action methods. The outputs start as an empty sequence and
        /// 0, so a non-cancel action always returns no rows, and the approver stays 0 when the
        /// procedure leaves that output blank.
        /// </summary>
        private void ExeMsgAction(int actionID, long msgID, long executeBy, long executeTo, long userMsgID, out IEnumerable<object> result, out long approverUserID)
        {
            result = Enumerable.Empty<object>();
            approverUserID = 0;

            try
            {
                // Besides the five inputs, the procedure fills two outputs: the approver user ID
                // and the result ID, which are read back from this same collection after the call.
                DataParameterCollection dpc = new DataParameterCollection
                                    {
                                        new InputDataParameter(SP_fxsp_Msg_Action_Exe.pMsgActionID, actionID, DbType.Int32),
                                        new InputDataParameter(SP_fxsp_Msg_Action_Exe.pMessageID, msgID, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_Msg_Action_Exe.pExecuteByUserID, executeBy, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_Msg_Action_Exe.pExecuteToUserID, executeTo, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_Msg_Action_Exe.pUserMsgID, userMsgID, DbType.Int64),
                                        new OutputDataParameter(SP_fxsp_Msg_Action_Exe.pApproverUserID, null, DbType.Int64),
                                        new OutputDataParameter(SP_fxsp_Msg_Action_Exe.pResultID, null, DbType.Int32)
                                    };

                // Only a cancel (ID 4) runs through Query, because it is the one action whose rows
                // are handed back to the caller. Every other action ID runs through ExecuteSP and
                // yields no rows.
                if (actionID == 4/*Cancel*/)
                {
                    result = DbUtil.Query(SP_fxsp_Msg_Action_Exe.SP_Name, dpc, _ConnStr);
                }
                else
                {
                    DbUtil.ExecuteSP(SP_fxsp_Msg_Action_Exe.SP_Name, dpc, _ConnStr);
                }

                // The result ID is stored in the instance field, not a local, so the public
                // wrapper and the finally block below both see it.
                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Msg_Action_Exe.pResultID].Value);
                // A database NULL returned as DBNull.Value converts to an empty string, so this
                // check skips the conversion and leaves approverUserID at 0 in that case.
                if (!string.IsNullOrWhiteSpace(dpc[SP_fxsp_Msg_Action_Exe.pApproverUserID].Value.ToString()))
                {
                    approverUserID = Convert.ToInt64(dpc[SP_fxsp_Msg_Action_Exe.pApproverUserID].Value);
                }
            }
            catch (System.Exception e)
            {
                // Errors here are logged at VeryHigh, the highest level used in this file, and
                // then rethrown to the caller.
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_ExeAction, ErrorLevel.VeryHigh);
                throw;
            }
            finally
            {
                // The trail records _UserID, not executeBy, as the actor. The target text is empty
                // when executeTo equals _UserID and is otherwise the number: with _UserID 10, an
                // executeTo of 25 logs "25" and an executeTo of 10 logs "". A cancel passes 0, so
                // it logs "0" unless _UserID is also 0.
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, executeTo == _UserID ? string.Empty : executeTo.ToString(), msgID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Execute transaction action
        /// </summary>
        /// <param name="actionID"></param>
        /// <param name="xsactID"></param>
        public object ExeXsactAction(int actionID, long xsactID)
        {
            // Returns different things depending on the action. A cancel (4) returns the result of
            // DbUtil.Query, and any other action returns _ResultID boxed as an int. Callers must
            // cast to match the action they requested.
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                                    {
                                        new InputDataParameter(SP_fxsp_Xsact_Action_exe.pXsactActionID, actionID, DbType.Int32),
                                        new InputDataParameter(SP_fxsp_Xsact_Action_exe.pMsgTransactID, xsactID, DbType.Int64),
                                        new OutputDataParameter(SP_fxsp_Xsact_Action_exe.pResultID, null, DbType.Int32)
                                    };

                // ret stays null until one of the branches below assigns it.
                object ret = null;
                // A cancel uses Query so that its rows can be returned; every other action only
                // needs the result output.
                if (actionID == 4/*Cancel*/)
                {
                    ret = DbUtil.Query(SP_fxsp_Xsact_Action_exe.SP_Name, dpc, _ConnStr);
                }
                else
                {
                    DbUtil.ExecuteSP(SP_fxsp_Xsact_Action_exe.SP_Name, dpc, _ConnStr);
                }
                // The result is read for every action, including a cancel, because the finally
                // block uses it to decide whether to write a trail entry.
                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Xsact_Action_exe.pResultID].Value);
                // For a cancel, ret keeps the query result, and the numeric result is only stored
                // in _ResultID.
                if (actionID != 4/*Cancel*/)
                    ret = _ResultID;
                return ret;
            }
            catch (System.Exception e)
            {
                // These errors are logged under the dial-string update group at the VeryHigh
                // level.
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_UpdateDialString, ErrorLevel.VeryHigh);
                throw;
            }
            finally
            {
                // The trail entry's target is always empty here, and the transaction ID is
                // recorded as the object acted on.
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, 
                        xsactID.ToString(), _IPAddr);
                }
            }
        }

        #endregion Action

        #region Msg Read
        /// <summary>
        /// Private helper that sets a message's read mark for one owner. It passes the owner's user
        /// ID, message ID and user-message ID along with markType, and the procedure reports the
        /// outcome through its result output.
        /// </summary>
        private void OwnerReadUpdate(Owner obj, int markType)
        {
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                                    {
                                        new InputDataParameter(SP_fxsp_Msg_Read_upd.pUserID, obj.UserID, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_Msg_Read_upd.pMessageID, obj.MessageID, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_Msg_Read_upd.pUserMsgID, obj.UserMsgID, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_Msg_Read_upd.pMarkType, markType, DbType.Int32),
                                        new OutputDataParameter(SP_fxsp_Msg_Read_upd.pResultID, null, DbType.Int32)
                                    };
                // Map parameters

                DbUtil.ExecuteSP(SP_fxsp_Msg_Read_upd.SP_Name, dpc, _ConnStr);
                // The result is read back right after the call so the finally block can decide
                // whether to log a trail entry.
                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Msg_Read_upd.pResultID].Value);
            }
            catch (System.Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_ReadUpdate, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The entry records the acting user from _UserID, not obj.UserID, and takes
                    // the message ID as its target object.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.MessageID.ToString(), _IPAddr);
                }
            }
        }
        #endregion Msg Read

        #region Folder
        /// <summary>
        /// Moves one user's copy of a message into a folder. moveType is bound with a size of 3
        /// characters, and the result output decides whether a trail entry is written.
        /// </summary>
        public void MoveMessage(long msgID, int folderID, string moveType, long userID, long userMsgID)
        {
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                                    {
                                        new InputDataParameter(SP_fxsp_Msg_Folder_move.pMessageID, msgID, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_Msg_Folder_move.pFolderID, folderID, DbType.Int32),
                                        new InputDataParameter(SP_fxsp_Msg_Folder_move.pMoveType, moveType, DbType.String, 3),
                                        new InputDataParameter(SP_fxsp_Msg_Folder_move.pUserID, userID, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_Msg_Folder_move.pUserMsgID, userMsgID, DbType.Int64),
                                        new OutputDataParameter(SP_fxsp_Msg_Folder_move.pResultID, null, DbType.Int32)
                                    };
                // Map parameters

                DbUtil.ExecuteSP(SP_fxsp_Msg_Folder_move.SP_Name, dpc, _ConnStr);
                _ResultID = Convert.ToInt32(dpc[SP_fxsp_Msg_Folder_move.pResultID].Value);

            }
            catch (System.Exception e)
            {
                // Errors are logged under the same group that message actions use, at Medium
                // instead of VeryHigh.
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_ExeAction, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, msgID.ToString(), _IPAddr);
                }
            }
        }

        #endregion Folder

        #region Queue Reset
        /// <summary>
        /// Overload that resets a queued transmission and also supplies a new dial string (up to
        /// 100 characters) plus the agent, server IP (25), board (125) and port to use. It calls
        /// SP_fxsp_QR_2, while the shorter overload calls SP_fxsp_QR.
        /// </summary>
        public void ResetQueue(long xmitID, int resetType, string dialString, int agentID, string serverIP, string boardID, int portNo)
        {
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                                    {
                                        new InputDataParameter(SP_fxsp_QR_2.pMsgTransmitID, xmitID, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_QR_2.pResetType, resetType, DbType.Int32),
                                        new InputDataParameter(SP_fxsp_QR_2.pFaxDialString, dialString, DbType.String, 100),
                                        new InputDataParameter(SP_fxsp_QR_2.pAgentID, agentID, DbType.Int32),
                                        new InputDataParameter(SP_fxsp_QR_2.pServerIP, serverIP, DbType.String, 25),
                                        new InputDataParameter(SP_fxsp_QR_2.pBoardID, boardID, DbType.String, 125),
                                        new InputDataParameter(SP_fxsp_QR_2.pPortNo, portNo, DbType.Int32),
                                        new OutputDataParameter(SP_fxsp_QR_2.pResultID, null, DbType.Int32)
                                    };

                // The procedure runs first, and the result output is read only after it completes;
                // an exception skips the read and goes to the catch block.
                DbUtil.ExecuteSP(SP_fxsp_QR_2.SP_Name, dpc, _ConnStr);
                _ResultID = Convert.ToInt32(dpc[SP_fxsp_QR_2.pResultID].Value);

            }
            catch (System.Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_UpdateXmitStatus, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The transmit ID is the logged target for both queue reset overloads.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, xmitID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Allow a re-try without changing the dial string
        /// </summary>
        /// <param name="xmitID"></param>
        /// <param name="resetType"></param>
        /// <param name="addrTypeID"></param>
        public void ResetQueue(long xmitID, int resetType, int addrTypeID)
        {
            // This overload sends only the transmit ID, the reset type and the address type, so
            // the transmission keeps its current dial string and routing.
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                                    {
                                        new InputDataParameter(SP_fxsp_QR.pMsgTransmitID, xmitID, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_QR.pResetType, resetType, DbType.Int32),
                                        new InputDataParameter(SP_fxsp_QR.pAddrTypeID, addrTypeID, DbType.Int32),                                        
                                        new OutputDataParameter(SP_fxsp_QR.pResultID, null, DbType.Int32)
                                    };

                DbUtil.ExecuteSP(SP_fxsp_QR.SP_Name, dpc, _ConnStr);
                // Same result handling as the longer overload: a positive value leads to a trail
                // entry in finally.
                _ResultID = Convert.ToInt32(dpc[SP_fxsp_QR.pResultID].Value);

            }
            catch (System.Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_UpdateXmitStatus, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, xmitID.ToString(), _IPAddr);
                }
            }
        }
        #endregion Queue Reset

        #region Schedule Reset
        /// <summary>
        /// Schedule counterpart of the long ResetQueue overload. It takes the same seven inputs
        /// with the same sizes but calls SP_fxsp_SR_2.
        /// </summary>
        public void ResetSchedule(long xmitID, int resetType, string dialString, int agentID, string serverIP, string boardID, int portNo)
        {
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                                    {
                                        new InputDataParameter(SP_fxsp_SR_2.pMsgTransmitID, xmitID, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_SR_2.pResetType, resetType, DbType.Int32),
                                        new InputDataParameter(SP_fxsp_SR_2.pFaxDialString, dialString, DbType.String, 100),
                                        new InputDataParameter(SP_fxsp_SR_2.pAgentID, agentID, DbType.Int32),
                                        new InputDataParameter(SP_fxsp_SR_2.pServerIP, serverIP, DbType.String, 25),
                                        new InputDataParameter(SP_fxsp_SR_2.pBoardID, boardID, DbType.String, 125),
                                        new InputDataParameter(SP_fxsp_SR_2.pPortNo, portNo, DbType.Int32),
                                        new OutputDataParameter(SP_fxsp_SR_2.pResultID, null, DbType.Int32)
                                    };

                DbUtil.ExecuteSP(SP_fxsp_SR_2.SP_Name, dpc, _ConnStr);
                // Stores the procedure's result in the shared field; the finally block logs a
                // trail entry only when it is above zero.
                _ResultID = Convert.ToInt32(dpc[SP_fxsp_SR_2.pResultID].Value);
            }
            catch (System.Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_UpdateXmitStatus, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, xmitID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Allow a re-try without changing the dial string
        /// </summary>
        /// <param name="xmitID"></param>
        /// <param name="resetType"></param>
        /// <param name="addrTypeID"></param>
        public void ResetSchedule(long xmitID, int resetType, int addrTypeID)
        {
            // Like the short ResetQueue overload, it passes only the transmit, reset type and
            // address type, this time to SP_fxsp_SR.
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                                    {
                                        new InputDataParameter(SP_fxsp_SR.pMsgTransmitID, xmitID, DbType.Int64),
                                        new InputDataParameter(SP_fxsp_SR.pResetType, resetType, DbType.Int32),
                                        new InputDataParameter(SP_fxsp_SR.pAddrTypeID, addrTypeID, DbType.Int32),
                                        new OutputDataParameter(SP_fxsp_SR.pResultID, null, DbType.Int32)
                                    };

                DbUtil.ExecuteSP(SP_fxsp_SR.SP_Name, dpc, _ConnStr);
                // Read after the call completes; if the call fails, the catch block logs the error
                // and rethrows.
                _ResultID = Convert.ToInt32(dpc[SP_fxsp_SR.pResultID].Value);
            }
            catch (System.Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_UpdateXmitStatus, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, xmitID.ToString(), _IPAddr);
                }
            }
        }
        #endregion Schedule Reset

        #region Schedule
        /// <summary>
        /// Runs the schedule procedure with an empty parameter list and returns whatever rows it
        /// yields. The empty default is returned only on success, because a failure is rethrown
        /// after being logged at High.
        /// </summary>
        public IEnumerable<object> Schedule()
        {
            IEnumerable<object> msg = Enumerable.Empty<object>();
            try
            {
                var dpc = new DataParameterCollection();

                // Query is used because this procedure returns rows. No result output is declared,
                // so _ResultID is left as it was and no action trail is written.
                msg = DbUtil.Query(SP_fxsp_sp.SP_Name, dpc, _ConnStr);
            }
            catch (System.Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.Message_ExeAction, ErrorLevel.High);
                throw;
            }
            return msg;
        }
        #endregion Schedule
    }
}
