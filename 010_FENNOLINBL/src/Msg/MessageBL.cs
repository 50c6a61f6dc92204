/*
 * Writes outbound messaging records through stored procedures, one method per record kind: the
 * message itself, its per-recipient transactions, the template components and the transmission
 * attempts. Each method fills a DataParameterCollection from an entity, runs one procedure, then
 * copies the output parameters back onto the entity. The keys link the calls: the MessageID set by
 * CreateOutbound is an input of CreateOBXsact, whose TransactID is in turn an input of
 * CreateComponent and CreateOBXmit. Every method except CreateComponent retries the procedure call
 * with a Polly policy. CreateOutbound and CreateOBXmit also store the procedure's result code in
 * the inherited _ResultID and use it to decide whether to write an action trail.
 */
using FENNOLIN.BL.IF.Msg;
using log4net;
using MsgEntities = FENNOLIN.Entity.Msg;
using Polly;
using Polly.Retry;
using System;
using System.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Msg
{
    public partial class MessageBL : BaseBL, IMessageBL
    {
        /// <summary>
        /// Used only for retry messages; it stays null when the three-argument constructor is used,
        /// and the null-conditional calls then skip retry logging.
        /// </summary>
        private readonly ILog _log;
        /// <summary>
        /// Stores the user, IP address and connection string in the base class, which the methods
        /// read as _UserID, _IPAddr and _ConnStr.
        /// </summary>
        public MessageBL(long userID, string ipAddr, DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {
        }
        public MessageBL(long userID, string ipAddr, DbConnectionString connStr, ILog log)
            : base(userID, ipAddr, connStr)
        {
            _log = log;
        }

        /// <summary>
        /// Creates the message row and returns the same instance, enriched with the ID, storage
        /// details, message number and MID the procedure assigns.
        /// </summary>
        public MsgEntities.Message CreateOutbound(MsgEntities.Message obj)
        {
            try
            {
                DataParameterCollection dataParamList = new DataParameterCollection();
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pUserID, obj.UserID, DbType.Int64));
                // Added with a null value first so the branch below can set either DBNull or the
                // real date on the same entry.
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pScheduleDate, null, DbType.DateTime));
                // DateTime.MinValue is the entity's "not scheduled" value and is sent as a
                // database NULL instead of a date.
                if (obj.ScheduleDate == DateTime.MinValue)
                {
                    dataParamList[SP_fxsp_Msg_OB_cr.pScheduleDate].Value = DBNull.Value;
                }
                else
                {
                    dataParamList[SP_fxsp_Msg_OB_cr.pScheduleDate].Value = obj.ScheduleDate;
                }
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pSenderCompName, obj.SenderCompName, DbType.String, 200));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pSenderName, obj.SenderName, DbType.String, 100));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pSubject, obj.Subject, DbType.String, 255));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pNote, obj.Note, DbType.String, 1000));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pOverflowNote, obj.OverflowNote, DbType.String, 4000));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pBillingCode, obj.BillingCode, DbType.String, 256));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pWithMergeDoc, obj.WithMergeDoc, DbType.Boolean));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pPriority, obj.Priority, DbType.Int32));
                // The key is read with no presence check, and the trimmed text is sent as an Int32
                // parameter, so it must hold an integer such as "3".
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pMsgOverallStatus, obj.AdditionalInfo["OverallStatus"].Trim(), DbType.Int32));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pSourceMessageID, obj.SourceMessageID, DbType.Int64));
                // A null tag is sent as an empty string rather than NULL.
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_cr.pTagName, obj.TagName ?? "", DbType.String, 255));
                // Output parameters start as null and are filled by the procedure; they are read
                // back only after the call succeeds.
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_cr.pMessageID, null, DbType.Int64));
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_cr.pAttachStoragePath, null, DbType.String, 1000));
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_cr.pStorageID, null, DbType.Int32));
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_cr.pMaskPath, null, DbType.String, 500));
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_cr.pMsgNo, null, DbType.Int64));
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_cr.pMID, null, DbType.String, 32));
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_cr.pResultID, null, DbType.Int32));

                // Up to three retries after the first attempt, waiting attemptCount * 2 seconds: 2
                // s, then 4 s, then 6 s, so at most four calls and 12 s of waiting before the last
                // exception reaches the catch block.
                RetryPolicy _retryPolicy = Policy
                  .Handle<Exception>()
                  .WaitAndRetry(3, attemptCount => TimeSpan.FromSeconds(attemptCount * 2),
                  (exception, sleepDuration, attemptNumber, context) => {
                      // Runs before each wait, so one message is logged per retry, not for the
                      // final failure.
                      _log?.ErrorFormat($"CreateOutbound : {exception.Message}. Retrying in {sleepDuration}. Attemp: {attemptNumber} / 3");
                  });

                // Each retry reuses the same dataParamList, so the output values read below come
                // from whichever attempt succeeded.
                _retryPolicy.Execute(() => {
                    DbUtil.ExecuteSP(SP_fxsp_Msg_OB_cr.SP_Name, dataParamList, _ConnStr);
                });


                // The result code is kept in the shared _ResultID so the finally block can decide
                // whether to record an action trail.
                _ResultID = Convert.ToInt32(dataParamList[SP_fxsp_Msg_OB_cr.pResultID].Value);
                // A NULL output comes back as DBNull, whose text is empty, so the check leaves
                // MessageID at its previous value instead of converting an empty value.
                if (!string.IsNullOrWhiteSpace(dataParamList[SP_fxsp_Msg_OB_cr.pMessageID].Value.ToString()))
                { obj.MessageID = Convert.ToInt64(dataParamList[SP_fxsp_Msg_OB_cr.pMessageID].Value); }
                obj.AttachStoragePath = dataParamList[SP_fxsp_Msg_OB_cr.pAttachStoragePath].Value.ToString();
                if (!string.IsNullOrWhiteSpace(dataParamList[SP_fxsp_Msg_OB_cr.pStorageID].Value.ToString()))
                { obj.StorageID = Convert.ToInt32(dataParamList[SP_fxsp_Msg_OB_cr.pStorageID].Value); }
                if (!string.IsNullOrWhiteSpace(dataParamList[SP_fxsp_Msg_OB_cr.pMsgNo].Value.ToString()))
                { obj.MessageNo = Convert.ToInt64(dataParamList[SP_fxsp_Msg_OB_cr.pMsgNo].Value); }
                // The mask path goes into AdditionalInfo instead of a typed property; an empty
                // string is stored when the procedure returns NULL.
                obj.AdditionalInfo.Add("MaskPath", dataParamList[SP_fxsp_Msg_OB_cr.pMaskPath].Value.ToString());
                obj.MID = dataParamList[SP_fxsp_Msg_OB_cr.pMID].Value.ToString();
            }
            #region Catch Ex
            catch (Exception ex)
            {
                // The error is logged under the Send group and rethrown, so callers still see the
                // original exception.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Send, ErrorLevel.UnHandled);
                throw;
            }
            #endregion
            finally
            {
                // Runs after success and after the rethrow alike; a trail is written only for a
                // positive result code, keyed by the message ID.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.MessageID.ToString(), _IPAddr);
            }

            return obj;
        }

        /// <summary>
        /// Stores one template component for a transaction; unlike the other methods it makes a
        /// single attempt with no retry and returns nothing.
        /// </summary>
        public void CreateComponent(MsgEntities.Component obj)
        {

            try
            {
                DataParameterCollection dataParamList = new DataParameterCollection();
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Templ_Compt_cr.pMsgTransactID, obj.TransactID, DbType.Int64));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Templ_Compt_cr.pTemplateID, obj.TemplateID, DbType.Int64));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Templ_Compt_cr.pAddressTypeID, obj.AddressTypeID, DbType.Int32));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Templ_Compt_cr.pComptSeq, obj.ComptSeq, DbType.Int32));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Templ_Compt_cr.pUsageRef, obj.UsageRef, DbType.String, 50));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Templ_Compt_cr.pFileExtension, obj.FileExtension, DbType.String, 10));
                // A size of -1 declares an unlimited-length string parameter, so Data is not cut
                // to a fixed width.
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Templ_Compt_cr.pData, obj.Data, DbType.String, -1));
                DbUtil.ExecuteSP(SP_fxsp_Msg_OB_Templ_Compt_cr.SP_Name, dataParamList, _ConnStr);
            }
            #region Catch Ex
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Template, ErrorLevel.UnHandled);
                throw;
            }
            #endregion

        }

        /// <summary>
        /// Creates the transaction that ties a recipient address to a message and returns the
        /// entity with its new ID, notify flag and template ID.
        /// </summary>
        public MsgEntities.Transact CreateOBXsact(MsgEntities.Transact obj)
        {
            try
            {
                DataParameterCollection dataParamList = new DataParameterCollection();
                // The user ID comes from the instance's constructor argument, not from the entity
                // as in CreateOutbound.
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pUserID, _UserID, DbType.Int64));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pMessageID, obj.MessageID, DbType.Int64));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pTransactStatus, obj.Status, DbType.Int32));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pTransactAsTypeID, obj.TransactAsTypeID, DbType.Int32));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pRecpCompName, obj.RecpCompName, DbType.String, 200));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pRecpName, obj.RecpName, DbType.String, 100));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pMsgDisplayAddr, obj.DisplayAddr, DbType.String, 255));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pMsgCanonicalAddr, obj.CanonicalAddr, DbType.String, 255));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pAddressTypeID, obj.AddressTypeID, DbType.Int32));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pIncludeRawDoc, obj.IncludeRawDoc, DbType.Boolean));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pFaxDialString, obj.FaxDialString, DbType.String, 50));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pDocumentID, obj.DocumentID, DbType.Int64));

                // The procedure decides the transaction ID, whether this is a notification
                // transaction, and which template applies.
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pMsgTransactID, null, DbType.Int64));
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pIsNotifyTransaction, null, DbType.Boolean));
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_Transact_cr.pTemplateID, null, DbType.Int64));

                // Same schedule as in CreateOutbound: three retries waiting 2, 4 and 6 seconds.
                RetryPolicy _retryPolicy = Policy
                .Handle<Exception>()
                .WaitAndRetry(3, attemptCount => TimeSpan.FromSeconds(attemptCount * 2),
                (exception, sleepDuration, attemptNumber, context) => {
                    _log?.ErrorFormat($"CreateOBXsact : {exception.Message}. Retrying in {sleepDuration}. Attemp: {attemptNumber} / 3");
                });

                _retryPolicy.Execute(() => {
                    DbUtil.ExecuteSP(SP_fxsp_Msg_OB_Transact_cr.SP_Name, dataParamList, _ConnStr);
                });


                // Each output is converted only when non-empty, so a NULL output leaves the
                // matching property unchanged.
                if (!string.IsNullOrWhiteSpace(dataParamList[SP_fxsp_Msg_OB_Transact_cr.pMsgTransactID].Value.ToString()))
                { obj.TransactID = Convert.ToInt64(dataParamList[SP_fxsp_Msg_OB_Transact_cr.pMsgTransactID].Value); }
                if (!string.IsNullOrWhiteSpace(dataParamList[SP_fxsp_Msg_OB_Transact_cr.pIsNotifyTransaction].Value.ToString()))
                { obj.IsNotifyTransaction = Convert.ToBoolean(dataParamList[SP_fxsp_Msg_OB_Transact_cr.pIsNotifyTransaction].Value); }
                if (!string.IsNullOrWhiteSpace(dataParamList[SP_fxsp_Msg_OB_Transact_cr.pTemplateID].Value.ToString()))
                { obj.TemplateID = Convert.ToInt64(dataParamList[SP_fxsp_Msg_OB_Transact_cr.pTemplateID].Value); }
            }
            #region Catch Ex
            catch (Exception ex)
            {
                // Unlike the other two retried methods there is no finally block, so no action
                // trail is written here.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transact, ErrorLevel.UnHandled);
                throw;
            }
            #endregion
            return obj;
        }

        /// <summary>
        /// Creates one transmission attempt for a transaction and returns its ID, also set on
        /// obj.TransmitID.
        /// </summary>
        public Int64 CreateOBXmit(MsgEntities.Transmit obj)
        {
            try
            {
                DataParameterCollection dataParamList = new DataParameterCollection();
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transmit_cr.pMsgTransactID, obj.TransactID, DbType.Int64));
                // The create type is read from AdditionalInfo and trimmed; the key must be
                // present.
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transmit_cr.pTransmitCrType, obj.AdditionalInfo["CrType"].Trim(), DbType.String, 10));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transmit_cr.pStartPageNo, obj.StartPageNo, DbType.Int32));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transmit_cr.pPortNo, obj.PortNo, DbType.Int32));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transmit_cr.pBoardID, obj.BoardID, DbType.String, 125));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transmit_cr.pServerIP, obj.ServerIP, DbType.String, 25));
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transmit_cr.pAgentID, obj.AgentID, DbType.Int32));
                // A blank server type falls back to "1": "  " becomes "1", while " 2 " is trimmed
                // to "2" and sent as an Int32.
                dataParamList.Add(new InputDataParameter(SP_fxsp_Msg_OB_Transmit_cr.pServerType, (string.IsNullOrWhiteSpace(obj.AdditionalInfo["ServerType"].Trim()) ? "1" : obj.AdditionalInfo["ServerType"].Trim()), DbType.Int32)); ;
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_Transmit_cr.pMsgTransmitID, null, DbType.Int64));
                dataParamList.Add(new OutputDataParameter(SP_fxsp_Msg_OB_Transmit_cr.pResultID, null, DbType.Int32));

                // Same schedule again: three retries at 2, 4 and 6 seconds, each logged with the
                // method name.
                RetryPolicy _retryPolicy = Policy
                  .Handle<Exception>()
                  .WaitAndRetry(3, attemptCount => TimeSpan.FromSeconds(attemptCount * 2),
                  (exception, sleepDuration, attemptNumber, context) => {
                      _log?.ErrorFormat($"CreateOBXmit : {exception.Message}. Retrying in {sleepDuration}. Attemp: {attemptNumber} / 3");
                  });

                _retryPolicy.Execute(() => {
                    DbUtil.ExecuteSP(SP_fxsp_Msg_OB_Transmit_cr.SP_Name, dataParamList, _ConnStr);
                });


                // The result code is read by the name SP_fxsp_Msg_OB_Transmit_upd.pResultID and
                // stored in _ResultID for the finally block.
                _ResultID = Convert.ToInt32(dataParamList[SP_fxsp_Msg_OB_Transmit_upd.pResultID].Value);
                // When no ID is returned, TransmitID keeps whatever value the caller set, and that
                // value is what the method returns.
                if (!string.IsNullOrWhiteSpace(dataParamList[SP_fxsp_Msg_OB_Transmit_cr.pMsgTransmitID].Value.ToString()))
                { obj.TransmitID = Convert.ToInt64(dataParamList[SP_fxsp_Msg_OB_Transmit_cr.pMsgTransmitID].Value); }

            }
            #region Catch Ex
            catch (Exception ex)
            {
                // Logged under the Transmit group, then rethrown unchanged.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transmit, ErrorLevel.UnHandled);
                throw;
            }
            #endregion
            finally
            {
                // Records the action trail against the transmission ID whenever the result code is
                // positive, even when an exception is propagating.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.TransmitID.ToString(), _IPAddr);
            }
            return obj.TransmitID;
        }

    }
}
