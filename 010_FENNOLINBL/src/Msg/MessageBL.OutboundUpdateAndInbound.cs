/*
 * Runs five stored-procedure operations for outbound transmits and inbound messages: updating a
 * transmit, creating an outbound shadow record, resetting a message priority, creating an inbound
 * message and creating an inbound transaction. Each method follows the same path: it fills a
 * DataParameterCollection from the entity or arguments, runs the procedure through
 * DbUtil.ExecuteSP against the shared _ConnStr, then copies output parameters back onto the entity
 * it was given. All but ResetPriority wrap the call in a Polly retry policy that logs each failed
 * attempt through _log. UpdateOBXmit, ResetPriority and CreateInbound store the procedure's result
 * code in the shared _ResultID field and write an action trail with _UserID and _IPAddr when that
 * code is positive. Every method logs a final failure with LoggerManager and rethrows it.
 */
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.DL.Lib;
using SP = FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Log;
using Polly;
using System;
using System.Data;
using System.Security.Cryptography;
using DC = FENNOLIN.DL.DC;
using DbUtil = FENNOLIN.DL.DC.DbUtil;

namespace FENNOLIN.BL.Msg
{
    public partial class MessageBL : BaseBL, IMessageBL
    {
        /// <summary>
        /// Writes the outcome of one outbound transmit attempt and returns the same Transmit
        /// object, enriched with the procedure's output values. Output values that come back as
        /// database null leave the matching property unchanged.
        /// </summary>
        public Entity.Msg.Transmit UpdateOBXmit(Entity.Msg.Transmit obj)
        {
            try
            {

                DC.DataParameterCollection dataParamList = new DC.DataParameterCollection();

                // The first thirteen parameters are inputs taken straight from the entity. The
                // sizes passed with the string parameters (25, 100, 256, 150) set the declared
                // parameter lengths.
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pMsgTransmitID, obj.TransmitID, DbType.Int64));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pPageCountSent, obj.PageCountSent, DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pTransmitStatus, obj.TransmitStatus, DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pTransmitSpeed, obj.TransmitSpeed, DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pCallDuration, obj.CallDuration, DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pTransmitDuration, obj.TransmitDuration, DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pCalledNumber, obj.CalledNumber, DbType.String, 25));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pCallingNumber, obj.CallingNumber, DbType.String, 25));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pRemoteCSID, obj.RemoteCSID, DbType.String, 100));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pCompressionMode, obj.CompressionMode, DbType.String, 256));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pErrorID, obj.ErrorID, DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pErrorInfo, obj.ErrorInfo, DbType.String, 150));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pCompleteDate, obj.CompleteDate, DbType.DateTime));
                // The output parameters start with a null value and are filled by the procedure.
                // They are read back only after ExecuteSP returns.
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pResultID, null, DbType.Int32));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pContNotifyProc, null, DbType.Int32));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pMsgTransactID, null, DbType.Int64));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pContTransmitCr, null, DbType.Boolean));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pPost_StartPageNo, null, DbType.Int32));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pPre_PortNo, null, DbType.Int32));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pPre_BoardID, null, DbType.String, 125));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pPre_ServerIP, null, DbType.String, 25));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pPre_AgentID, null, DbType.Int32));

                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_OB_Transmit_upd.pXmitServerType, null, DbType.Int32));

                // Polly makes one initial call plus up to three retries, waiting attemptCount * 2
                // seconds before each retry: 2, 4, then 6 seconds, so a call that keeps failing
                // blocks for about 12 seconds before the exception reaches the catch block. The
                // same dataParamList is reused on every attempt.
                Policy
                   .Handle<Exception>()
                   .WaitAndRetry(3,
                       attemptCount => TimeSpan.FromSeconds(attemptCount * 2),
                       (exception, sleepDuration, attemptNumber, context) =>
                       {
                           // Runs only between attempts, not after the last failure. The literal 3
                           // matches the retry count given to WaitAndRetry and must be changed
                           // with it.
                           _log.ErrorFormat("UpdateOBXmit : " + exception.Message + ". Retrying in "
                                            + sleepDuration +
                                            ". Attemp: " + attemptNumber + " / " + 3);
                       }
                   )
                   .Execute(() =>
                   {
                       DbUtil.ExecuteSP(SP.SP_fxsp_Msg_OB_Transmit_upd.SP_Name, dataParamList, _ConnStr);
                   });

                // _ResultID is a class field rather than a local, so the finally block below and
                // other members see this value.
                _ResultID = Convert.ToInt32(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pResultID].Value);
                // A database null converts to an empty string through ToString, so this check
                // skips nulls and the property keeps its previous value.
                if (!string.IsNullOrWhiteSpace(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pContNotifyProc].Value.ToString()))
                {
                    // The procedure returns this flag as an integer, so it is converted to Int32
                    // first and then to bool. For example, 1 gives true and 0 gives false, and any
                    // non-zero value counts as true.
                    obj.ContinueNotify = Convert.ToBoolean(Convert.ToInt32(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pContNotifyProc].Value));
                }

                if (!string.IsNullOrWhiteSpace(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pContTransmitCr].Value.ToString()))
                {
                    // Unlike the notify flag, this output is declared Boolean, so it is converted
                    // directly.
                    obj.ContinueCrXmit = Convert.ToBoolean(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pContTransmitCr].Value);
                }

                if (!string.IsNullOrWhiteSpace(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pMsgTransactID].Value.ToString()))
                {
                    obj.TransactID = Convert.ToInt64(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pMsgTransactID].Value);
                }

                if (!string.IsNullOrWhiteSpace(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pPost_StartPageNo].Value.ToString()))
                {
                    obj.StartPageNo = Convert.ToInt32(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pPost_StartPageNo].Value);
                }

                if (!string.IsNullOrWhiteSpace(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pPre_PortNo].Value.ToString()))
                {
                    // The "Pre" values are stored as strings in AdditionalInfo, not as typed
                    // properties, under the keys PrePortNo, PreBoardID, PreServerIP, PreAgentID
                    // and ServerType.
                    obj.AdditionalInfo.Add("PrePortNo", dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pPre_PortNo].Value.ToString());
                }

                // These two keys are added without a null check, so a database null is stored as
                // an empty string rather than being left out.
                obj.AdditionalInfo.Add("PreBoardID", dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pPre_BoardID].Value.ToString());
                obj.AdditionalInfo.Add("PreServerIP", dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pPre_ServerIP].Value.ToString());

                if (!string.IsNullOrWhiteSpace(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pPre_AgentID].Value.ToString()))
                {
                    obj.AdditionalInfo.Add("PreAgentID", dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pPre_AgentID].Value.ToString());
                }


                if (!string.IsNullOrWhiteSpace(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pXmitServerType].Value.ToString()))
                {
                    obj.AdditionalInfo.Add("ServerType", dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pXmitServerType].Value.ToString());
                }
            }
            catch (Exception ex)
            {
                // The exception is logged in the Transmit group at High level and then rethrown,
                // so callers still see the failure.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transmit, ErrorLevel.High);
                throw;
            }
            finally
            {
                // The finally block runs on success and on failure alike. The action trail is
                // written only when _ResultID is positive, and it is keyed by the transmit ID.
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.TransmitID.ToString(), _IPAddr);
                }
            }

            return obj;
        }
        /// <summary>
        /// Creates a shadow notification record for an outbound transaction. It returns nothing and
        /// reads no outputs.
        /// </summary>
        public void CreateOBShadow(Entity.Msg.Transact obj)
        {
            try
            {
                DC.DataParameterCollection dataParamList = new DC.DataParameterCollection();
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pUserID, obj.UserID, DbType.Int64));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pMessageID, obj.MessageID, DbType.Int64));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pMsgTransactID, obj.TransactID, DbType.Int64));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pRecpName, obj.RecpName, DbType.String, 100));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pRecpCompName, obj.RecpCompName, DbType.String, 200));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pAddressTypeID, obj.AddressTypeID, DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pNotifyDisplayAddr, obj.DisplayAddr, DbType.String, 255));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pNotifyCanonicalAddr, obj.CanonicalAddr, DbType.String, 255));
                // AdditionalInfo must already hold the keys MSF, MSS, RRF, RRS and MSB, because
                // each value is read and trimmed here. The trimmed strings are passed with
                // DbType.Int32, so they are expected to hold integer text.
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pMSF, obj.AdditionalInfo["MSF"].Trim(), DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pMSS, obj.AdditionalInfo["MSS"].Trim(), DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pRRF, obj.AdditionalInfo["RRF"].Trim(), DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pRRS, obj.AdditionalInfo["RRS"].Trim(), DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.pMSB, obj.AdditionalInfo["MSB"].Trim(), DbType.Int32));

                // Uses the same retry schedule as UpdateOBXmit: up to three retries after 2, 4 and
                // 6 seconds.
                Policy
                    .Handle<Exception>()
                    .WaitAndRetry(3,
                        attemptCount => TimeSpan.FromSeconds(attemptCount * 2),
                        (exception, sleepDuration, attemptNumber, context) =>
                        {
                            _log.ErrorFormat("CreateOBShadow : " + exception.Message + ". Retrying in "
                                             + sleepDuration +
                                             ". Attemp: " + attemptNumber + " / " + 3);
                        }
                    )
                    .Execute(() =>
                    {
                        DbUtil.ExecuteSP(SP.SP_fxsp_Notify_OB_Shadow_Rec_cr.SP_Name, dataParamList, _ConnStr);
                    });
            }
            catch (Exception ex)
            {
                // Failures are logged in the Notify group at Low level and then rethrown. This
                // method writes no action trail and does not touch _ResultID.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Notify, ErrorLevel.Low);
                throw;
            }
        }

        /// <summary>
        /// Sets a message's priority through a single procedure call. Unlike the other methods, it
        /// has no retry policy, so the first database exception goes straight to the catch block.
        /// </summary>
        public void ResetPriority(long msgID, int priority)
        {
            try
            {
                DC.DataParameterCollection dataParamList = new DC.DataParameterCollection();

                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_Priority_Reset.pMessageID, msgID, DbType.Int64));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_Priority_Reset.pPriority, priority, DbType.Int32));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_Priority_Reset.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP.SP_fxsp_Msg_Priority_Reset.SP_Name, dataParamList, _ConnStr);

                _ResultID = Convert.ToInt32(dataParamList[SP.SP_fxsp_Msg_OB_Transmit_upd.pResultID].Value);
                // The finally block still runs after this return, so the action trail below is
                // written on success.
                return;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The action trail for a priority reset is keyed by the message ID rather than
                    // by a transmit ID.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, msgID.ToString(), _IPAddr);
                }
            }

        }

        /// <summary>
        /// Registers a newly received inbound message and returns the same Message object, filled
        /// in with its new ID, storage ID, attachment storage path and mask path.
        /// </summary>
        public Entity.Msg.Message CreateInbound(Entity.Msg.Message obj)
        {
            try
            {
                // Here the policy is built before the parameters, but it behaves the same as the
                // inline policies above: three retries, 2, 4 and 6 seconds apart.
                var policy = Policy.Handle<Exception>()
                        .WaitAndRetry(3,
                            attemptCount => TimeSpan.FromSeconds(attemptCount * 2),
                            (exception, sleepDuration, attemptNumber, context) =>
                            {
                                _log.ErrorFormat("CreateInbound : " + exception.Message + ". Retrying in "
                                                 + sleepDuration +
                                                 ". Attemp: " + attemptNumber + " / " + 3);
                            }
                        );

                DC.DataParameterCollection dataParamList = new DC.DataParameterCollection();

                // AdditionalInfo must contain RemoteCSID and CallingNumber before the call,
                // because both are read and trimmed here.
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_cr.pRemoteCSID, obj.AdditionalInfo["RemoteCSID"].Trim(), DbType.String, 100));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_cr.pCallingNumber, obj.AdditionalInfo["CallingNumber"].Trim(), DbType.String, 100));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_cr.pCrDate, obj.CrDate, DbType.DateTime));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_cr.pExchRefCode, obj.ExchRefCode, DbType.String, 2000));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_cr.pMID, obj.MID, DbType.String, 32));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_IB_cr.pIBStoragePath, null, DbType.String, 500));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_IB_cr.pStorageID, null, DbType.Int32));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_IB_cr.pMaskPath, null, DbType.String, 500));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_IB_cr.pNewMessageID, null, DbType.Int64));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_IB_cr.pResultID, null, DbType.Int32));

                policy.Execute(() =>
                {
                    DbUtil.ExecuteSP(SP.SP_fxsp_Msg_IB_cr.SP_Name, dataParamList, _ConnStr);
                });

                _ResultID = Convert.ToInt32(dataParamList[SP.SP_fxsp_Msg_IB_cr.pResultID].Value);

                if (!string.IsNullOrWhiteSpace(dataParamList[SP.SP_fxsp_Msg_IB_cr.pStorageID].Value.ToString()))
                {
                    obj.StorageID = Convert.ToInt32(dataParamList[SP.SP_fxsp_Msg_IB_cr.pStorageID].Value);
                }

                // This path is assigned without a null check, so a database null becomes an empty
                // string on AttachStoragePath.
                obj.AttachStoragePath = dataParamList[SP.SP_fxsp_Msg_IB_cr.pIBStoragePath].Value.ToString();

                if (!string.IsNullOrWhiteSpace(dataParamList[SP.SP_fxsp_Msg_IB_cr.pNewMessageID].Value.ToString()))
                {
                    // MessageID is replaced only when the procedure returns a value. Otherwise the
                    // caller's original MessageID stays in place.
                    obj.MessageID = Convert.ToInt64(dataParamList[SP.SP_fxsp_Msg_IB_cr.pNewMessageID].Value);
                }

                // The mask path goes into AdditionalInfo under MaskPath. A database null is stored
                // as an empty string.
                obj.AdditionalInfo.Add("MaskPath", dataParamList[SP.SP_fxsp_Msg_IB_cr.pMaskPath].Value.ToString());
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg, ErrorLevel.Low);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // Because this runs after the assignment above, the trail records the newly
                    // created message ID when the procedure returned one.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty,
                        obj.MessageID.ToString(), _IPAddr);
                }
            }

            return obj;
        }

        /// <summary>
        /// Creates the transaction row for an inbound message, writes the new ID onto
        /// obj.TransactID and returns it.
        /// </summary>
        public long CreateIBXsact(Entity.Msg.Transact obj)
        {
            try
            {
                var policy = Policy.Handle<Exception>()
                                .WaitAndRetry(3,
                                    attemptCount => TimeSpan.FromSeconds(attemptCount * 2),
                                    (exception, sleepDuration, attemptNumber, context) =>
                                    {
                                        _log.ErrorFormat("CreateIBXsact : " + exception.Message + ". Retrying in "
                                                         + sleepDuration +
                                                         ". Attemp: " + attemptNumber + " / " + 3);
                                    }
                                );

                DC.DataParameterCollection dataParamList = new DC.DataParameterCollection();

                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_Transact_cr.pMessageID, obj.MessageID, DbType.Int64));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_Transact_cr.pMsgDisplayAddr, obj.DisplayAddr, DbType.String, 255));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_Transact_cr.pAddressTypeID, obj.AddressTypeID, DbType.Int32));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_Transact_cr.pDocumentID, obj.DocumentID, DbType.Int64));
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_Transact_cr.pCrDate, obj.CrDate, DbType.DateTime));
                // AdditionalInfo must contain PrevMsgID. Its trimmed text is passed as an Int64
                // parameter.
                dataParamList.Add(new DC.InputDataParameter(SP.SP_fxsp_Msg_IB_Transact_cr.pPrevMsgID, obj.AdditionalInfo["PrevMsgID"].Trim(), DbType.Int64));
                dataParamList.Add(new DC.OutputDataParameter(SP.SP_fxsp_Msg_IB_Transact_cr.pMsgTransactID, null, DbType.Int64));

                policy.Execute(() =>
                {
                    DbUtil.ExecuteSP(SP.SP_fxsp_Msg_IB_Transact_cr.SP_Name, dataParamList, _ConnStr);
                });

                // If the procedure returns null for the transaction ID, TransactID keeps its
                // previous value, and that value is what the method returns.
                if (!string.IsNullOrWhiteSpace(dataParamList[SP.SP_fxsp_Msg_IB_Transact_cr.pMsgTransactID].Value.ToString()))
                {
                    obj.TransactID = Convert.ToInt64(dataParamList[SP.SP_fxsp_Msg_IB_Transact_cr.pMsgTransactID].Value);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged in the Transaction group at Low level and then rethrown.
                // This method neither sets _ResultID nor writes an action trail.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transaction, ErrorLevel.Low);
                throw;
            }

            return obj.TransactID;
        }       
    }
}
