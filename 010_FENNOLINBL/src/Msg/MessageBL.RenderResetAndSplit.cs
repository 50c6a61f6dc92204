/*
 * Adds message administration actions that work directly against the database. The reset action
 * checks that a message's transaction is in status 9 or 22, moves its render job back to status 5,
 * and then moves the transaction back to status 22. The three split methods each call a stored
 * procedure, copy any output parameters back onto the entity they were given, log and rethrow
 * failures, and write an action trail in finally whenever _ResultID is positive. The input names
 * of CreateSplitMessageDoc (new message, transaction and document IDs, address type, transmit ID)
 * line up with the outputs of the two methods before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using FENNOLIN.BL.IF;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.Entity.Msg;
using FENNOLIN;
using FENNOLIN.Log;
using Msg = FENNOLIN.BL.IF.Msg;

namespace FENNOLIN.BL.Msg
{
    public partial class MessageBL : BaseBL, IMessageBL
    {
        #region Msg - Misc Action
        /// <summary>
        /// Runs three statements in order, and each one must pass before the next runs. A missing
        /// transaction in status 9 or 22 throws. A render job that could not be reset returns error
        /// text instead of throwing, so callers must handle both forms of failure.
        /// </summary>
        public string ResetToRenderingMsgAction(long msgId)
        {
            // 1. Confirm the message in Rendering Queue or Rendering.
            const string sGet = @"SELECT TOP(1)* FROM fxtb_Messages_Transacts WHERE xMessageId = @xParam AND xTransactStatus in (9, 22)";
            // Each query gets a fresh collection that binds msgId as its only parameter.
            var param = new DataParameterCollection();
            param.Add(new InputDataParameter(Sql_Parameter.pParam, msgId, DbType.Int64));

            dynamic rsGetMsgTransAct = DbUtil.Query(sGet, param, CommandType.Text, _ConnStr).FirstOrDefault();
            // Either no row matched or the status column is null, so the transaction was never
            // updated.
            if (rsGetMsgTransAct == null || rsGetMsgTransAct.xTransactStatus == null)
            {
                throw new System.Exception(
                    $"Error: Message selected is not in Rendering/Rendering Queue status: {msgId}");
            }

            // 2. Reset the render job to do render status, with all other prelim work completed.
            const string sRnd = @"UPDATE fxtb_wf_render_jobs
                        SET xRenderStatus = 5, xUniqueStamp = '', xStartDate = NULL, xEndDate = NULL, xErrorInfo = N''
                        WHERE xSourceID = @xParam
                        AND xRenderStatus IN (3,9);
                  SELECT @@ROWCOUNT AS xCnt;";

            param = new DataParameterCollection();
            param.Add(new InputDataParameter(Sql_Parameter.pParam, msgId, DbType.Int64));
            // The batch ends with SELECT @@ROWCOUNT, so xCnt is the number of render-job rows the
            // UPDATE changed. For example, a job in status 3 gives xCnt = 1 and the method
            // continues, while a job already in status 5 gives 0.
            dynamic rsResetQueue = DbUtil.Query(sRnd, param, CommandType.Text, _ConnStr).FirstOrDefault();

            // xCnt comes back as a dynamic value, so it is converted before the comparison. A
            // count of zero stops here, before the transaction row is touched.
            if (rsResetQueue is null || Convert.ToInt32(rsResetQueue.xCnt) <= 0)
            {
                return $"Error: No re-queueable render job found for message: {msgId}";
            }

            // 3. Reset message state to Rendering Queue status.
            const string s = @"UPDATE fxtb_Messages_Transacts
                        SET xTransactStatus = 22, xMsgCompleteDate = NULL
                        WHERE xMessageID = @xParam
                        AND xIsNotifyTransaction = 0
                        AND xTransactStatus IN (9,16)";

            // Only non-notify transactions in status 9 or 16 are updated.
            param = new DataParameterCollection();
            param.Add(new InputDataParameter(Sql_Parameter.pParam, msgId, DbType.Int64));
            // The affected-row count is not read. A transaction that passed step 1 with status 22
            // matches no row here, yet the success text is still returned.
            DbUtil.ExecuteQueryOnly(s, param, _ConnStr);

            return $"Reset executed to message: {msgId}";
        }
        #endregion

        #region [Split Message] Create Entity
        /// <summary>
        /// Sends the message ID and MID (at most 32 characters) to fxsp_split_message. It fills six
        /// output fields on the same instance and returns that instance.
        /// </summary>
        public SplitMessage CreateSplitMessage(SplitMessage message)
        {
            try
            {
                var paramcoll = new DataParameterCollection();
                paramcoll.Add(new InputDataParameter("@xMessageID", message.MessgeId, DbType.Int64));
                paramcoll.Add(new InputDataParameter("@xMID", message.MID, DbType.String, 32));
                // The declared sizes cap the returned paths at 1000 and 500 characters.
                paramcoll.Add(new OutputDataParameter("@xNewAttachStoragePath", null, DbType.String, 1000));
                paramcoll.Add(new OutputDataParameter("@xNewStorageID", null, DbType.Int32));
                paramcoll.Add(new OutputDataParameter("@xNewMaskPath", null, DbType.String, 500));
                paramcoll.Add(new OutputDataParameter("@xNewMessageID", null, DbType.Int64));
                paramcoll.Add(new OutputDataParameter("@xTransactID", null, DbType.Int64));
                paramcoll.Add(new OutputDataParameter("@xDocumentID", null, DbType.Int64));
                
                //Execute SP
                DbUtil.ExecuteSP("fxsp_split_message", paramcoll, _ConnStr);

                //get value from output parameter
                if (!string.IsNullOrWhiteSpace(paramcoll["@xNewAttachStoragePath"].Value.ToString()))
                    message.OutputAttachStoragePath = Convert.ToString(paramcoll["@xNewAttachStoragePath"].Value);
                // As with the storage path, an output is copied only when its text form is not
                // blank. A DBNull output has empty text, so it leaves the entity's existing
                // property unchanged.
                if (!string.IsNullOrWhiteSpace(paramcoll["@xNewStorageID"].Value.ToString()))
                    message.OutputStorageId = Convert.ToInt32(paramcoll["@xNewStorageID"].Value);
                if (!string.IsNullOrWhiteSpace(paramcoll["@xNewMaskPath"].Value.ToString()))
                    message.OutputMaskPath = Convert.ToString(paramcoll["@xNewMaskPath"].Value);
                if (!string.IsNullOrWhiteSpace(paramcoll["@xNewMessageID"].Value.ToString()))
                    message.OutputMessageId = Convert.ToInt64(paramcoll["@xNewMessageID"].Value);
                if (!string.IsNullOrWhiteSpace(paramcoll["@xTransactID"].Value.ToString()))
                    message.OutputTransactId = Convert.ToInt64(paramcoll["@xTransactID"].Value);
                if (!string.IsNullOrWhiteSpace(paramcoll["@xDocumentID"].Value.ToString()))
                    message.OutputDocumentId = Convert.ToInt64(paramcoll["@xDocumentID"].Value);
            }
            catch (System.Exception ex)
            {
                // The exception is logged under the DAL group, and throw; passes it on with its
                // original stack trace.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DAL, ErrorLevel.Exception);
                throw;
            }
            finally
            {
                // Because this is in finally, the trail is written after a failed call too,
                // whenever _ResultID is positive. The entry is keyed by the source message ID.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, message.MessgeId.ToString(), _IPAddr);
            }
            // Returns the same object that was passed in, now holding any outputs the procedure
            // set.
            return message;
        }
        #endregion
        #region [Split Message dependency] Create Entity
        /// <summary>
        /// Passes the source message and transaction IDs together with the new message ID and user
        /// message ID. It reads back the new transaction, document and transmit IDs and an address
        /// type, and returns the same instance.
        /// </summary>
        public SplitMessageDependency CreateSplitMessageDependency(SplitMessageDependency message)
        {
            try
            {
                var paramcoll = new DataParameterCollection();
                paramcoll.Add(new InputDataParameter("@xMessageID", message.MessageId, DbType.Int64));
                paramcoll.Add(new InputDataParameter("@xMsgTransactID", message.MsgTransactId, DbType.Int64));

                paramcoll.Add(new InputDataParameter("@xNewMessageID", message.NewMessageId, DbType.Int64));
                paramcoll.Add(new InputDataParameter("@xUserMsgID", message.UserMsgId, DbType.Int64));
                paramcoll.Add(new OutputDataParameter("@xNewMsgTransactID", null, DbType.Int64));
                paramcoll.Add(new OutputDataParameter("@xNewDocumentID", null, DbType.Int64));
                paramcoll.Add(new OutputDataParameter("@xAddrType", null, DbType.Int32));
                paramcoll.Add(new OutputDataParameter("@xNewMsgTransmitID", null, DbType.Int64));

                //Execute SP
                DbUtil.ExecuteSP("fxsp_split_message_xsacts_xmitall_owners", paramcoll, _ConnStr);

                //get value from output parameter
                if (!string.IsNullOrWhiteSpace(paramcoll["@xNewMsgTransactID"].Value.ToString()))
                    message.OutputMsgTransactId = Convert.ToInt64(paramcoll["@xNewMsgTransactID"].Value);
                // Each remaining output follows the same rule: a blank or DBNull value leaves its
                // property unchanged.
                if (!string.IsNullOrWhiteSpace(paramcoll["@xNewDocumentID"].Value.ToString()))
                    message.OutputDocumentId = Convert.ToInt64(paramcoll["@xNewDocumentID"].Value);
                if (!string.IsNullOrWhiteSpace(paramcoll["@xAddrType"].Value.ToString()))
                    message.OutputAddrType = Convert.ToInt32(paramcoll["@xAddrType"].Value);
                if (!string.IsNullOrWhiteSpace(paramcoll["@xNewMsgTransmitID"].Value.ToString()))
                    message.OutputNewMsgTransmitId = Convert.ToInt64(paramcoll["@xNewMsgTransmitID"].Value);
            }
            catch (System.Exception ex)
            {
                // Logged under the DAL group and rethrown unchanged.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DAL, ErrorLevel.Exception);
                throw;
            }
            finally
            {
                // Written whether or not the procedure succeeded, keyed by the source MessageId.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, message.MessageId.ToString(), _IPAddr);
            }
            return message;
        }
        #endregion
        #region [Split Message Dostdoc] Create Entity
        /// <summary>
        /// Inputs only: all of its values are sent to fxsp_split_message_doc, and nothing is read
        /// back. Callers get no result, and failures reach them only as exceptions.
        /// </summary>
        public void CreateSplitMessageDoc(SplitMessageDocs message)
        {
            try
            {
                var paramcoll = new DataParameterCollection();
                paramcoll.Add(new InputDataParameter("@xMessageID", message.MessageId, DbType.Int64));
                paramcoll.Add(new InputDataParameter("@xDocumentID", message.DocumentId, DbType.Int64));
                paramcoll.Add(new InputDataParameter("@xMsgTransactID", message.TransactId, DbType.Int64));

                paramcoll.Add(new InputDataParameter("@xNewDocumentID", message.NewDocumentId, DbType.Int64));
                paramcoll.Add(new InputDataParameter("@xNewMessageID", message.NewMessageId, DbType.Int64));
                paramcoll.Add(new InputDataParameter("@xNewTransactID", message.NewTransactId, DbType.Int64));
                // The string parameters here have no declared size, unlike MID in
                // CreateSplitMessage.
                paramcoll.Add(new InputDataParameter("@xFileName", message.FileName, DbType.String));
                paramcoll.Add(new InputDataParameter("@xFileExt", message.FileExt, DbType.String));
                paramcoll.Add(new InputDataParameter("@xPageCount", message.PageCount, DbType.Int32));
                paramcoll.Add(new InputDataParameter("@xAttachSourcePath", message.AttachSourcePath, DbType.String));
                paramcoll.Add(new InputDataParameter("@xStorageID", message.StorageId, DbType.Int32));
                paramcoll.Add(new InputDataParameter("@xFinalFilePath", message.FinalPath, DbType.String));
                paramcoll.Add(new InputDataParameter("@xFileSize", message.FileSize, DbType.Int32));
                // The address type goes out as @BaseAddrType, a different name from the @xAddrType
                // output that CreateSplitMessageDependency returns.
                paramcoll.Add(new InputDataParameter("@BaseAddrType", message.AddrType, DbType.Int32));
                paramcoll.Add(new InputDataParameter("@xNewMsgTransmitID", message.NewMsgTransmitID, DbType.Int64));
                //Execute SP
                DbUtil.ExecuteSP("fxsp_split_message_doc", paramcoll, _ConnStr);

            }
            catch (System.Exception ex)
            {
                // Same handling as the other split methods: logged under DAL, then rethrown.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DAL, ErrorLevel.Exception);
                throw;
            }
            finally
            {
                // Runs after success or failure whenever _ResultID is positive.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, message.MessageId.ToString(), _IPAddr);
            }
           
        }
        #endregion
    }
}
