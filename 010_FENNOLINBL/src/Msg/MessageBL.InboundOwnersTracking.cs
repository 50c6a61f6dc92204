/*
 * Writes inbound transmit, shadow, owner, tracking, notify and document records for messages. Each
 * method builds a DataParameterCollection whose names come from the matching SP_ class and
 * executes that procedure through DbUtil.ExecuteSP against _ConnStr. CreateIBXmit and
 * CreateIBShadow wrap execution in a Polly retry policy; the other procedure calls run once.
 * Methods with their own try block log failures through LoggerManager.LogError under an error
 * group and rethrow. Some read output parameters afterwards, either to fill ids on the passed
 * object or to set the shared _ResultID field that their finally blocks check before writing an
 * action trail with _UserID and _IPAddr.
 */
using System;
using System.Data;
using Polly;

using FENNOLIN.BL.IF.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Msg
{
    /// <summary>
    /// This class is used to represent "Msg" business layer.
    /// </summary>
    public partial class MessageBL : BaseBL, IMessageBL
    {
        /// <summary>
        /// Function to create Inbound Transmit
        /// </summary>
        /// <param name="obj"></param>
        public long CreateIBXmit(Transmit obj)
        {
            // The policy, parameters and call share one try block, so any failure left after all
            // retries, or any error while building parameters, is logged under ErrorGroup.Transmit
            // and then rethrown.
            try
            {
                //SP: fxsp_Msg_IB_Transmit_cr
                var policy = Policy.Handle<Exception>().WaitAndRetry(3, (attemptCount) =>
                {
                    // Linear backoff: with three retries, attempts 1, 2 and 3 wait 2, 4 and 6
                    // seconds. The procedure can therefore run up to four times, with about 12
                    // seconds of waiting before the last error reaches the catch.
                    return TimeSpan.FromSeconds(attemptCount * 2);
                }, (exception, sleepDuration, attemptNumber, context) =>
                {
                    // Runs before each wait, so only errors that will be retried are written here.
                    // The error from the final attempt skips this callback and goes to the catch
                    // block instead.
                    _log.ErrorFormat("CreateIBXmit : {0}. Retrying in {1}. Attemp: {2} / 3", exception.Message, sleepDuration, attemptNumber);
                }
               );

                // String parameters carry explicit sizes (225, 25, 100, 50, 150), and the value
                // types follow the Transmit properties. TransactID ties the new transmit row to an
                // existing transaction.
                DataParameterCollection paramList = new DataParameterCollection();
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pMsgTransactID,obj.TransactID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pCalledNumber, obj.CalledNumber, DbType.String,225));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pCallingNumber, obj.CallingNumber, DbType.String, 225));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pPageCountInit, obj.PageCountInit, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pPortNo, obj.PortNo, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pServerIP, obj.ServerIP, DbType.String, 25));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pAgentID, obj.AgentID, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pTransmitSpeed, obj.TransmitSpeed, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pCallDuration, obj.CallDuration, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pTransmitDuration, obj.TransmitDuration, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pRemoteCSID, obj.RemoteCSID,DbType.String,100));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pRoutingInfo, obj.RoutingInfo, DbType.String,100));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pTransmitStatus,obj.TransmitStatus, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pCompressionMode, obj.CompressionMode, DbType.String,50));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pErrorID, obj.ErrorID, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pErrorInfo, obj.ErrorInfo, DbType.String, 150));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pCrDate, obj.CrDate, DbType.DateTime));
                // Output parameter that receives the identifier of the new transmit row. It is
                // read back once the procedure returns.
                paramList.Add(new OutputDataParameter(SP_fxsp_Msg_IB_Transmit_cr.pMsgTransmitID, null, DbType.Int64));
                // Each retry re-executes the procedure with the same paramList instance, so the
                // input values are identical on every attempt.
                policy.Execute(() => DbUtil.ExecuteSP(SP_fxsp_Msg_IB_Transmit_cr.SP_Name, paramList, _ConnStr));
                // A database null output turns into an empty string through ToString, so in that
                // case obj.TransmitID keeps whatever value it had before the call.
                if (!string.IsNullOrWhiteSpace(paramList[SP_fxsp_Msg_IB_Transmit_cr.pMsgTransmitID].Value.ToString()))
                {
                    // Stores the new id on the caller's object as well as returning it. Callers
                    // that keep the Transmit instance see the id without using the return value.
                    obj.TransmitID = Convert.ToInt64(paramList[SP_fxsp_Msg_IB_Transmit_cr.pMsgTransmitID].Value);
                }
            }
            catch(Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transmit);
                throw;            
            }
            // Returns the property, not the output value directly. If the output was blank, this
            // is the caller's original TransmitID.
            return obj.TransmitID;
        }

        /// <summary>
        /// Inserts a shadow notify record linking NotifyUserID, MessageID and TransactID. It uses
        /// the same three-retry, 2/4/6-second policy as CreateIBXmit.
        /// </summary>
        public void CreateIBShadow(Transact obj)
        {
            try
            {
                //SP: fxsp_Notify_IB_Shadow_Rec_cr
                var policy = Policy.Handle<Exception>().WaitAndRetry(3, (attemptCount) =>
                {
                    // The same linear backoff as in CreateIBXmit: 2, 4 and 6 seconds before
                    // retries 1 to 3.
                    return TimeSpan.FromSeconds(attemptCount * 2);
                }, (exception, sleepDuration, attemptNumber, context) =>
                {
                    // Logs each retried failure with the wait and the attempt number. The last
                    // failure is handled by the catch below.
                    _log.ErrorFormat("CreateIBShadow : {0}. Retrying in {1}. Attemp: {2} / 3", exception.Message, sleepDuration, attemptNumber);
                }
               );

                DataParameterCollection paramList = new DataParameterCollection();
                // The user comes from NotifyUserID, not UserID, so callers must set that property
                // for the shadow record.
                paramList.Add(new InputDataParameter(SP_fxsp_Notify_IB_Shadow_Rec_cr.pUserID, obj.NotifyUserID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Notify_IB_Shadow_Rec_cr.pMessageID, obj.MessageID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Notify_IB_Shadow_Rec_cr.pMsgTransactID, obj.TransactID, DbType.Int64));
                // NotifyType must be present in AdditionalInfo and is trimmed before being sent as
                // a string of at most 2 characters. A missing entry fails here, before any
                // database call, and is logged in the catch.
                paramList.Add(new InputDataParameter(SP_fxsp_Notify_IB_Shadow_Rec_cr.pNotifyType, obj.AdditionalInfo["NotifyType"].Trim(), DbType.String,2));
                // Execution has no output parameters, so success is judged only by the absence of
                // an exception.
                policy.Execute(() => DbUtil.ExecuteSP(SP_fxsp_Notify_IB_Shadow_Rec_cr.SP_Name, paramList, _ConnStr));
            }
            catch (Exception ex)
            {
                // Shadow failures are logged under ErrorGroup.Notification rather than Transmit,
                // then rethrown.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Notification);
                throw;
            }
        }

        /// <summary>
        /// Function to create Owner
        /// </summary>
        /// <param name="obj"></param>
        public void CreateOwner(Owner obj)
        {
            // Unlike the inbound methods, owner creation has no retry policy, so a transient
            // database error goes straight to the catch.
            try
            {
                //SP: fxsp_Msg_Owner_cr
                DataParameterCollection paramList = new DataParameterCollection();
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Owner_cr.pUserID, obj.UserID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Owner_cr.pMessageID, obj.MessageID, DbType.Int64));
                // GrantOwnerType, FolderID and GrantByUserID are passed as given. No defaults are
                // applied here.
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Owner_cr.pGrantOwnerType, obj.GrantOwnerType, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Owner_cr.pFolderID, obj.FolderID, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Owner_cr.pGrantByUserID, obj.GrantByUserID, DbType.Int64));

                // No output is read, so this method neither sets _ResultID nor writes an action
                // trail.
                DbUtil.ExecuteSP(SP_fxsp_Msg_Owner_cr.SP_Name, paramList, _ConnStr);
            }
            catch (Exception ex)
            {
                // Failures are logged under ErrorGroup.MsgOwner and rethrown to the caller.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MsgOwner);
                throw;
            }
        }

        /// <summary>
        /// Function to delete owner
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="msgID"></param>
        public void RemoveOwner(long userID, long msgID)
        {
            //fxsp_Msg_Owner_rmv
            try
            {
                // The owner row is identified by the user and message pair. The procedure also
                // returns a result id used for the action trail.
                DataParameterCollection paramList = new DataParameterCollection();
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Owner_rmv.pUserID, userID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Owner_rmv.pMessageID, msgID, DbType.Int64));
                paramList.Add(new OutputDataParameter(SP_fxsp_Msg_Owner_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Owner_rmv.SP_Name, paramList, _ConnStr);
                // Stores the procedure's result id in the instance field _ResultID, which the
                // finally block checks.
                _ResultID = Convert.ToInt32(paramList[SP_fxsp_Msg_Owner_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logged at Warning level rather than the default used by the create methods.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MsgOwner, ErrorLevel.Warning);
                throw;
            }
            finally
            {
                // The trail is written only for a positive result id, with msgID as its subject.
                // This finally also runs when the procedure has thrown.
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, msgID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Function to mark MessageOwner as read
        /// </summary>
        /// <param name="obj"></param>
        public void MarkRead(Owner obj)
        {
            // Delegates to OwnerReadUpdate with the value 2. MarkUnread uses the same helper with
            // 3.
            OwnerReadUpdate(obj, 2);  
        }

        /// <summary>
        /// Function to mark MessageOwner as unread
        /// </summary>
        /// <param name="obj"></param>
        public void MarkUnread(Owner obj)
        {
            // Same helper as MarkRead; only the integer passed differs.
            OwnerReadUpdate(obj, 3);
        }

        /// <summary>
        /// Function to create Message Tracking info
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public void CreateTrackRec(TrackRec obj)
        {
            
            // Creates a tracking value for a message and user. After the call, the finally block
            // records an action trail and message history.
            try
            {
                //SP: fxsp_Msg_Track_Rec_cr
                DataParameterCollection paramList = new DataParameterCollection();
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Track_Rec_cr.pMessageID, obj.MessageID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Track_Rec_cr.pUserID, obj.UserID, DbType.Int64));
                // The configuration identifier and label are the ones TrackRec inherits from
                // TrackCfg.
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Track_Rec_cr.pTrackCfgID, obj.TrackCfgID, DbType.Int64));
                // The display label is limited to 255 characters and the value to 2000. The label
                // is also written into the history text below.
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Track_Rec_cr.pDisplayLabel, obj.DisplayLabel, DbType.String, 255));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Track_Rec_cr.pTrackValue, obj.TrackValue, DbType.String, 2000));
                // Output parameter that receives the result id used by the action trail check.
                paramList.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Rec_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Rec_cr.SP_Name, paramList, _ConnStr);
                // The value is read using the pResultID name from SP_fxsp_Msg_Track_Rec_upd, while
                // the procedure and the other parameters use SP_fxsp_Msg_Track_Rec_cr.
                _ResultID = Convert.ToInt32(paramList[SP_fxsp_Msg_Track_Rec_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRec);
                throw;
            }
            finally
            {
                // Logging is wrapped in its own try with an empty catch, so a logging failure can
                // neither hide the original exception nor raise a new one.
                try
                {
                    if (_ResultID > 0)
                    {
                        LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.MessageID.ToString(), _IPAddr);
                    }

                    // History is written even when the procedure failed, with code 907, obj.UserID
                    // as the subject and text in the form "label:value". For example, label "PO"
                    // and value "123" give "New tracking info=  PO:123".
                    LoggerManager.LogMessageHistory(907, _UserID, obj.UserID.ToString(), string.Format("New tracking info=  {0}:{1}",
                           obj.DisplayLabel, obj.TrackValue), obj.MessageID, _ConnStr);
                }
                catch (Exception)
                {
                } 
               
            }       
        }

        /// <summary>
        /// Function to update Message Tracking info
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateTrackRec(TrackRec obj)
        {
            // Updates an existing tracking record by TrackRecID. Unlike CreateTrackRec, its
            // finally block is not guarded.
            try
            {
                //SP: fxsp_Msg_Track_Rec_upd
                DataParameterCollection paramList = new DataParameterCollection();
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Track_Rec_upd.pTrackRecID, obj.TrackRecID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Track_Rec_upd.pTrackValue, obj.TrackValue, DbType.String, 2000));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Track_Rec_upd.pUserID, obj.UserID, DbType.Int64));
                paramList.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Rec_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Rec_upd.SP_Name, paramList, _ConnStr);
                _ResultID = Convert.ToInt32(paramList[SP_fxsp_Msg_Track_Rec_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Update failures are logged at Information level under ErrorGroup.TrackRec, then
                // rethrown.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRec, ErrorLevel.Information);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The action trail subject here is the TrackRecID, whereas CreateTrackRec uses
                    // the MessageID.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.TrackRecID.ToString(), _IPAddr);
                }

                // This call is not wrapped, so an exception thrown here during the finally
                // replaces any exception rethrown from the catch above. History uses the same 907
                // code and text format as creation.
                LoggerManager.LogMessageHistory(907, _UserID, obj.UserID.ToString(), string.Format("New tracking info=  {0}:{1}",
                      obj.DisplayLabel, obj.TrackValue), obj.MessageID, _ConnStr);
            }
        }

        /// <summary>
        /// Function to create message notify transaction
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Transact CreateNotify(Transact obj)
        {
            // Creates a notify transaction and returns the same object, filled with the new
            // TransactID and the IsNotifyTransaction flag from the procedure.
            try
            {
                //SP: fxsp_Msg_Notify_Transact_cr
                DataParameterCollection paramList = new DataParameterCollection();
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pUserID, obj.UserID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pMessageID, obj.MessageID, DbType.Int64));
                // ParentTransactID links the new notify transaction to an earlier transaction for
                // the same message.
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pParentMsgTransactID, obj.ParentTransactID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pTemplateID, obj.TemplateID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pRecpCompName, obj.RecpCompName, DbType.String, 200));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pRecpName, obj.RecpName, DbType.String, 100));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pMsgDisplayAddr, obj.DisplayAddr, DbType.String, 255));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pMsgCanonicalAddr, obj.CanonicalAddr, DbType.String, 255));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pAddressTypeID, obj.AddressTypeID, DbType.Int32));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pDocumentID, obj.DocumentID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pNotifyID, obj.NotifyID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pDomainID, obj.DomainID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pNotifyByUserID, obj.NotifyByUserID, DbType.Int64));
                // Two outputs are returned: the new transaction id and a flag that the procedure
                // decides.
                paramList.Add(new OutputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pMsgTransactID, null, DbType.Int64));
                paramList.Add(new OutputDataParameter(SP_fxsp_Msg_Notify_Transact_cr.pIsNotifyTransaction, null, DbType.Boolean));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Notify_Transact_cr.SP_Name, paramList, _ConnStr);
                
                // A blank output leaves obj.TransactID unchanged, the same way CreateIBXmit
                // handles its id.
                if (!string.IsNullOrWhiteSpace(paramList[SP_fxsp_Msg_Notify_Transact_cr.pMsgTransactID].Value.ToString()))
                {
                    obj.TransactID = Convert.ToInt64(paramList[SP_fxsp_Msg_Notify_Transact_cr.pMsgTransactID].Value);
                }

                // The flag is copied only when the procedure returned a value. Otherwise
                // IsNotifyTransaction keeps its previous state.
                if (!string.IsNullOrWhiteSpace(paramList[SP_fxsp_Msg_Notify_Transact_cr.pIsNotifyTransaction].Value.ToString()))
                {
                    obj.IsNotifyTransaction = Convert.ToBoolean(paramList[SP_fxsp_Msg_Notify_Transact_cr.pIsNotifyTransaction].Value);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MessageNotify);
                throw;
            }

            // This is the caller's instance, changed in place, not a new Transact.
            return obj;
        }

        /// <summary>
        /// Function to update message notify transaction
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateNotify(Transact obj)
        {
            try
            {
                //SP: fxsp_Msg_Notify_Transact_upd
                DataParameterCollection paramList = new DataParameterCollection();
                // The update is keyed on TransactID, so the object needs the id that CreateNotify
                // fills in.
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_upd.pMsgTransactID, obj.TransactID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_upd.pMsgDisplayAddr, obj.DisplayAddr, DbType.String, 255));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_upd.pMsgCanonicalAddr, obj.CanonicalAddr, DbType.String, 255));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_upd.pDocumentID, obj.DocumentID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Notify_Transact_upd.pAddressTypeID, obj.AddressTypeID, DbType.Int32));

                // Only the addresses, document and address type are sent. Other Transact fields
                // are not changed by this call.
                DbUtil.ExecuteSP(SP_fxsp_Msg_Notify_Transact_upd.SP_Name, paramList, _ConnStr);
            }
            catch (Exception ex)
            {
                // Logged at Information level under ErrorGroup.MessageNotify, then rethrown.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MessageNotify, ErrorLevel.Information);
                throw;
            }
        }

        /// <summary>
        /// Function to create message document
        /// </summary>
        /// <param name="obj"></param>
        public void CreateMsgDoc(MessageDoc obj)
        {
            // Attaches a document record to a message with file metadata and a storage id. It runs
            // once and has no output.
            try
            {
                //SP: fxsp_Msg_Doc_cr
                DataParameterCollection paramList = new DataParameterCollection();
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Doc_cr.pDocumentID, obj.DocumentID, DbType.Int64));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Doc_cr.pMessageID, obj.MessageID, DbType.Int64));
                // IsMerge and IsAdHocAttach are passed as separate booleans. Both can be set at
                // once, since nothing here checks them.
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Doc_cr.pIsMerge, obj.IsMerge, DbType.Boolean));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Doc_cr.pIsAdHocAttach, obj.IsAdHocAttach, DbType.Boolean));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Doc_cr.pFileName, obj.FileName, DbType.String, 255));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Doc_cr.pFileExt, obj.FileExt, DbType.String, 10));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Doc_cr.pPageCount, obj.PageCount, DbType.Int32));
                // The source path allows up to 1000 characters, much longer than the 255 allowed
                // for the file name.
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Doc_cr.pAttachSourcePath, obj.AttachSourcePath, DbType.String, 1000));
                paramList.Add(new InputDataParameter(SP_fxsp_Msg_Doc_cr.pStorageID, obj.StorageID, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Doc_cr.SP_Name, paramList, _ConnStr);
            }
            catch (Exception ex)
            {
                // Document failures are logged under ErrorGroup.Document and rethrown, so callers
                // see the original exception.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document);
                throw;
            }
        }
    }
}
