using System;
using System.Data;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Msg
{
    /// <summary>
    /// Approval requests of a message: one request per approver, the approver's reply, and the
    /// message's approval state brought up to date. Each runs one stored procedure, logs under the
    /// Approval group and rethrows on failure, and audits a positive result code.
    /// </summary>
    public class ApprovalBL : BaseBL, IApprovalBL
    {
        public ApprovalBL(long userID, string ipAddr, DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {
        }

        /// <summary>
        /// Asks AssignToUserID to approve the message on behalf of FromUserID.
        /// </summary>
        public void Create(Approval obj)
        {
            try
            {
                DataParameterCollection p = new DataParameterCollection();
                p.Add(new InputDataParameter(SP_fxsp_Msg_Approval_cr.pMessageID, obj.MessageID, DbType.Int64));
                p.Add(new InputDataParameter(SP_fxsp_Msg_Approval_cr.pFromUserID, obj.FromUserID, DbType.Int64));
                p.Add(new InputDataParameter(SP_fxsp_Msg_Approval_cr.pAssignToUserID, obj.AssignToUserID, DbType.Int64));
                p.Add(new InputDataParameter(SP_fxsp_Msg_Approval_cr.pDesc, obj.Desc, DbType.String, 1000));
                p.Add(new OutputDataParameter(SP_fxsp_Msg_Approval_cr.pApprovalReqID, null, DbType.Int64));
                p.Add(new OutputDataParameter(SP_fxsp_Msg_Approval_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Approval_cr.SP_Name, p, _ConnStr);
                _ResultID = Convert.ToInt32(p[SP_fxsp_Msg_Approval_cr.pResultID].Value);
                if (!string.IsNullOrWhiteSpace(p[SP_fxsp_Msg_Approval_cr.pApprovalReqID].Value.ToString()))
                    obj.ApprovalReqID = Convert.ToInt64(p[SP_fxsp_Msg_Approval_cr.pApprovalReqID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.APPROVAL, ErrorLevel.CREATE);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, obj.AssignToUserID.ToString(), obj.MessageID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Records the approver's answer (Status approved or disapproved, with the reply text) and
        /// returns the ID of the message it answers.
        /// </summary>
        public long Reply(Approval obj)
        {
            long msgID = 0;
            try
            {
                DataParameterCollection p = new DataParameterCollection();
                p.Add(new InputDataParameter(SP_fxsp_Msg_Approval_Reply.pMessageID, obj.MessageID, DbType.Int64));
                p.Add(new InputDataParameter(SP_fxsp_Msg_Approval_Reply.pUserID, _UserID, DbType.Int64));
                p.Add(new InputDataParameter(SP_fxsp_Msg_Approval_Reply.pReqStatus, obj.Status, DbType.Int32));
                p.Add(new InputDataParameter(SP_fxsp_Msg_Approval_Reply.pReply, obj.Reply, DbType.String, 1000));
                p.Add(new OutputDataParameter(SP_fxsp_Msg_Approval_Reply.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Approval_Reply.SP_Name, p, _ConnStr);
                _ResultID = Convert.ToInt32(p[SP_fxsp_Msg_Approval_Reply.pResultID].Value);
                msgID = obj.MessageID;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.APPROVAL, ErrorLevel.UPDATE);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.MessageID.ToString(), _IPAddr);
            }
            return msgID;
        }

        /// <summary>
        /// Brings the message's approval state up to date from its requests and returns the result
        /// code of the procedure (positive when the message changed state).
        /// </summary>
        public long Update(long msgID)
        {
            try
            {
                DataParameterCollection p = new DataParameterCollection();
                p.Add(new InputDataParameter(SP_fxsp_Msg_Approval_upd.pMessageID, msgID, DbType.Int64));
                p.Add(new OutputDataParameter(SP_fxsp_Msg_Approval_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Approval_upd.SP_Name, p, _ConnStr);
                _ResultID = Convert.ToInt32(p[SP_fxsp_Msg_Approval_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.APPROVAL, ErrorLevel.UPDATE);
                throw;
            }
            return _ResultID;
        }
    }

    /// <summary>
    /// What the shared render-job procedure does: claim the next job (1) or release one (2).
    /// </summary>
    public enum RenderJobTypeEnum
    {
        Pick = 1,
        Drop = 2
    }
}
