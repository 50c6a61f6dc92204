/*
 * Groups single-purpose message database operations on MessageBL: download counting, page content
 * storage, owner updates, schedule row deletion, requeueing stalled render jobs, and reading or
 * changing a message subject or transact CSID. Each method builds a DataParameterCollection and
 * runs a stored procedure or inline SQL through DbUtil against _ConnStr. Failures are logged
 * through LoggerManager and rethrown; GetMessageSubject wraps the error in a new exception
 * instead. The methods share the instance fields _ConnStr, _UserID, _IPAddr and _ResultID, and
 * only CreateMsgContent assigns _ResultID. GetUnprocessedQueue returns a list of job IDs in the
 * same form that UpdateUnprocessedQueue accepts for resetting those jobs.
 */
using Dapper;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib;
using Query = FENNOLIN.DL.Lib.Query;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Log;
using Polly;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;

namespace FENNOLIN.BL.Msg
{
    public partial class MessageBL : BaseBL, IMessageBL
    {
        public void MarkAsDownloaded(long msgID)
        {
            try
            {
                DataParameterCollection p = new DataParameterCollection();

                p.Add(new InputDataParameter(SP_fxsp_Msg_ExtDownloadCount_upd.pMessageID, msgID, DbType.Int64));
                // The current user's ID goes to the procedure along with the message ID, so the
                // count is recorded against this user.
                p.Add(new InputDataParameter(SP_fxsp_Msg_ExtDownloadCount_upd.pUserID, _UserID, DbType.Int64));

                DbUtil.ExecuteSP(SP_fxsp_Msg_ExtDownloadCount_upd.SP_Name, p, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex);
                throw;
            }
            finally
            {
                // This method never assigns _ResultID, so the trail entry depends on a value left
                // by an earlier call on the same instance, such as CreateMsgContent. The finally
                // block also runs after the rethrow.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, msgID.ToString(), _IPAddr);
            }
        }

        public void CreateMsgContent(long docID, int pageNo, string content)
        {
            try
            {
                DataParameterCollection p = new DataParameterCollection();

                p.Add(new InputDataParameter(SP_fxsp_Msg_Content_cr.pDocumentID, docID, DbType.Int64));
                p.Add(new InputDataParameter(SP_fxsp_Msg_Content_cr.pPageNo, pageNo, DbType.Int32));
                p.Add(new InputDataParameter(SP_fxsp_Msg_Content_cr.pDocContent, content, DbType.String));
                // This output parameter starts as null and is filled by the procedure. It is read
                // back once ExecuteSP returns.
                p.Add(new OutputDataParameter(SP_fxsp_Msg_Content_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Content_cr.SP_Name, p, _ConnStr);

                // The returned ID becomes _ResultID, which the finally block below checks before
                // writing the action trail.
                _ResultID = Convert.ToInt32(p[SP_fxsp_Msg_Content_cr.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Content_cr, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                // If ExecuteSP threw, _ResultID still holds whatever an earlier call left in it,
                // so a trail entry can still be written for a failed insert.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, docID.ToString(), _IPAddr);
            }
        }

        public void UpdateOwner(Owner owner, int updateType)
        {
            try
            {
                DataParameterCollection p = new DataParameterCollection();

                p.Add(new InputDataParameter(SP_fxsp_Msg_Owner_upd.pUserID, owner.UserID, DbType.Int64));
                p.Add(new InputDataParameter(SP_fxsp_Msg_Owner_upd.pMessageID, owner.MessageID, DbType.Int64));
                p.Add(new InputDataParameter(SP_fxsp_Msg_Owner_upd.pUserMsgID, owner.UserMsgID, DbType.Int64));
                // updateType is passed through unchanged, and the procedure decides what each
                // value means.
                p.Add(new InputDataParameter(SP_fxsp_Msg_Owner_upd.pUpdateType, updateType, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Owner_upd.SP_Name, p, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Owner_upd, ErrorLevel.InformActionRelated);
                throw;
            }
        }

        public void DeleteScheduleTable(long xmitID)
        {
            try
            {
                // Removes every schedule row linked to the transmit ID. The @xParam placeholder is
                // bound through Query.Sql_Parameter.pParam.
                string qs = @"DELETE FROM dbo.fxtb_Schedule_2 WHERE xMsgTransmitID = @xParam;";
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Query.Sql_Parameter.pParam, xmitID, DbType.Int64));

                DbUtil.ExecuteQueryOnly(qs, param, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex);
                throw;
            }
        }

        public List<int> GetUnprocessedQueue()
        {
            List<int> jobIds = new List<int>();
            try
            {
                // Selects jobs with status 9 whose creation time is at least 30 minutes before the
                // current UTC time. DATEDIFF counts minute boundaries crossed, not elapsed time. A
                // job created at 10:00:59 counts as 30 at 10:30:00, although only 29 minutes and 1
                // second have passed.
                var result = DbUtil.Query("SELECT [xRenderJobID] FROM [dbo].[fxtb_WF_Render_Jobs] WHERE [xRenderStatus] = 9 and DATEDIFF(MINUTE, [xCrDate], GETUTCDATE()) >= 30",
                   new DataParameterCollection(), CommandType.Text, _ConnStr);

                if (result != null && result.Any())
                {
                    // Each row is read as a string-keyed dictionary. The ID is converted through
                    // ToString and int.Parse, so a non-numeric value would throw and be logged
                    // below.
                    foreach (IDictionary<string, object> item in result)
                    {
                        if (item != null)
                            jobIds.Add(int.Parse(item["xRenderJobID"].ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.RenderRevalidateUnprocessedJob, ErrorLevel.InformActionRelated);
                throw;
            }
            // If no rows match, an empty list is returned rather than null.
            return jobIds;

        }

        public void UpdateUnprocessedQueue(List<int> jobIds)
        {
            // A null list returns without touching the database. An empty list still runs the
            // update.
            if (jobIds == null)
                return;

            try
            {
                // Set the job that has no action from vadidate service back to initial state

                string query = @"UPDATE[dbo].[fxtb_WF_Render_Jobs] SET[xRenderStatus] = 5, [xUniqueStamp] = null, [xStartDate] = null WHERE[xRenderJobID] in (@xParam)";

                DataParameterCollection param = new DataParameterCollection();
                // The whole list is bound as one parameter value for the IN clause. Whether it
                // expands to one entry per ID depends on DbUtil's parameter handling.
                param.Add(new InputDataParameter(Query.Sql_Parameter.pParam, jobIds, DbType.Int64));
                // Matching jobs go back to status 5, and the stamp and start date are cleared so
                // the jobs look unclaimed.
                DbUtil.ExecuteQueryOnly(query, param, _ConnStr);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.RenderRevalidateUnprocessedJob, ErrorLevel.InformActionRelated);
                throw;
            }
        }

        public void UpdateMsgTransactLocalCSID(long xsactID, string localCSID)
        {
            // A zero transact ID is treated as "nothing to update" and skips the query.
            if (xsactID == 0)
                return;

            try
            {
                string query = @"update fxtb_Messages_Transacts SET [xLocalCSID] = @xParam where [xMsgTransactID] = @xParam1";

                DataParameterCollection param = new DataParameterCollection();
                // Parameters bind by name, so adding the ID before the CSID does not matter.
                // @xParam1 is the row key and @xParam is the new value.
                param.Add(new InputDataParameter(Query.Sql_Parameter.pParam1, xsactID, DbType.Int64));
                param.Add(new InputDataParameter(Query.Sql_Parameter.pParam, localCSID, DbType.String));
                DbUtil.ExecuteQueryOnly(query, param, _ConnStr);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.iSignthis, ErrorLevel.InformActionRelated);
                throw;
            }
        }

        public void UpdateMessageSubject(long msgId, string subject)
        {
            // A zero message ID is a silent no-op, so callers get no error for it.
            if (msgId == 0)
                return;
            try
            {
                string query = @"UPDATE [dbo].[fxtb_Messages] SET [xSubject] = @xParam WHERE [xMessageID] = @xParam1";
                DataParameterCollection param = new DataParameterCollection();
                param.Add(new InputDataParameter(Query.Sql_Parameter.pParam, subject, DbType.String));
                param.Add(new InputDataParameter(Query.Sql_Parameter.pParam1, msgId, DbType.Int64));
                DbUtil.ExecuteQueryOnly(query, param, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.RenderRevalidateUnprocessedJob, ErrorLevel.InformActionRelated);
                throw;
            }
        }

        public string GetMessageSubject(long msgID)
        {
            string result = string.Empty;

            // A zero ID returns an empty string without querying.
            if (msgID == 0)
                return "";

            try
            {
                string query = @"select xSubject from fxtb_Messages where xMessageID = @xParam";
                var param = new DataParameterCollection();
                param.Add(new InputDataParameter(Query.Sql_Parameter.pParam, msgID, DbType.Int64));

                // FirstOrDefault yields null when no message matches, which leaves result empty. A
                // NULL subject column makes result null instead.
                dynamic r = DbUtil.Query(query, param, CommandType.Text, _ConnStr).FirstOrDefault();
                if (r != null)
                    result = r.xSubject;

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_BL, ErrorLevel.Warning);
                // The original exception is kept as the inner exception, and the message ID is
                // added to the new message.
                throw new Exception("Unable to retrieve message subject for ID: " + msgID.ToString(), ex);
            }
            return result;
        }
    }
}
