/*
 * Fetches the next queued transmission job for one address type by running a stored procedure
 * chosen by that type and reading its output parameters into a QJob. Type 11 registers, and later
 * reads, a different set of outputs from every other type, so the two branches of parameter setup
 * and the conditional mapping must stay in step. A blank transmit ID yields null instead of a job,
 * and any exception is logged and rethrown.
 */
using System;
using System.Data;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Job;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Msg
{
    public partial class MessageBL : BaseBL, IMessageBL
    {
        /// <summary>
        /// Returns null when the procedure reports no job; addrTypeID decides both which procedure
        /// runs and which output fields are filled.
        /// </summary>
        public QJob GetMsgQueue(int addrTypeID)
        {
            QJob qjob = null;
            try
            {
                // Every parameter is output-only, so nothing is passed in from here and the job
                // returned depends only on the procedure selected.
                DataParameterCollection dataParameterCollection = new DataParameterCollection();
                dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pMsgTransmitID, null, DbType.Int64));
                dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pMsgTransactID, null, DbType.Int64));
                dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pCurrAttemptNo, null, DbType.Int32));
                dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pFinalFileName, null, DbType.String, 255));
                dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pFinalFilePath, null, DbType.String, 255));
                dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pUserID, null, DbType.Int64));
                dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pStorageID, null, DbType.Int32));
                // Type 11 swaps canonical address, domain, sender and recipient names and priority
                // for display address, CSID, caller ID, message ID and recipient user ID; the
                // mapping below reads only the parameters added in the matching branch.
                if (addrTypeID != 11)
                {
                    dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pMsgCanonicalAddr, null, DbType.String, 255));
                    dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pDomainID, null, DbType.Int64));
                    dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pSenderName, null, DbType.String, 100));
                    dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pRecpName, null, DbType.String, 100));
                    dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pPrioLevel, null, DbType.Int32));
                }
                else
                {
                    dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pMsgDisplayAddr, null, DbType.String, 255));
                    dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pLocalCSID, null, DbType.String, 100));
                    dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pLocalCallerID, null, DbType.String, 100));
                    dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pMessageID, null, DbType.Int64));
                    dataParameterCollection.Add(new OutputDataParameter(SP_fxsp_QP.pRecpUserID, null, DbType.Int64));
                }
                // Starting with the email procedure means any unlisted type, such as 2 or 7, runs
                // the email procedure with the non-11 parameter set.
                string name = SP_fxsp_QP.SP_Name_Email;
                switch (addrTypeID)
                {
                    case 1:
                        name = SP_fxsp_QP.SP_Name_Email;
                        break;
                    case 3:
                        name = SP_fxsp_QP.SP_Name_Http;
                        break;
                    case 4:
                        name = SP_fxsp_QP.SP_Name_Ftp;
                        break;
                    case 5:
                        name = SP_fxsp_QP.SP_Name_File;
                        break;
                    case 6:
                        name = SP_fxsp_QP.SP_Name_Printer;
                        break;
                    case 11:
                        name = SP_fxsp_QP.SP_Name_Internal;
                        break;
                }
                DbUtil.ExecuteSP(name, dataParameterCollection, _ConnStr);
                // A DBNull transmit ID becomes an empty string through ToString, so the method
                // returns null without building a job.
                if (!string.IsNullOrWhiteSpace(dataParameterCollection[SP_fxsp_QP.pMsgTransmitID].Value.ToString().Trim()))
                {
                    qjob = new QJob();
                    // For type 11 the recipient user ID stands in as the address, so 42 becomes
                    // the trimmed text "42"; other types keep the canonical address untrimmed.
                    qjob.CanonicalAddr = ((addrTypeID == 11) ? dataParameterCollection[SP_fxsp_QP.pRecpUserID].Value.ToString().Trim() : dataParameterCollection[SP_fxsp_QP.pMsgCanonicalAddr].Value.ToString());
                    qjob.CurrentAttempt = Convert.ToInt32(dataParameterCollection[SP_fxsp_QP.pCurrAttemptNo].Value);
                    qjob.DisplayAddr = ((addrTypeID == 11) ? dataParameterCollection[SP_fxsp_QP.pMsgDisplayAddr].Value.ToString() : string.Empty);
                    // Internal jobs get no domain output, so -1 is stored in its place.
                    qjob.DomainID = ((addrTypeID == 11) ? -1L : Convert.ToInt64(dataParameterCollection[SP_fxsp_QP.pDomainID].Value));
                    qjob.FileName = dataParameterCollection[SP_fxsp_QP.pFinalFileName].Value.ToString();
                    qjob.FilePath = dataParameterCollection[SP_fxsp_QP.pFinalFilePath].Value.ToString();
                    qjob.LocalCallerID = ((addrTypeID == 11) ? dataParameterCollection[SP_fxsp_QP.pLocalCallerID].Value.ToString() : string.Empty);
                    qjob.LocalCSID = ((addrTypeID == 11) ? dataParameterCollection[SP_fxsp_QP.pLocalCSID].Value.ToString() : string.Empty);
                    qjob.MessageID = ((addrTypeID == 11) ? Convert.ToInt64(dataParameterCollection[SP_fxsp_QP.pMessageID].Value) : 0L);
                    // Priority is kept only for type 1; other non-11 types also receive it from
                    // the procedure but store 0.
                    qjob.PrioLevel = ((addrTypeID == 1) ? Convert.ToInt32(dataParameterCollection[SP_fxsp_QP.pPrioLevel].Value) : 0);
                    qjob.RecpName = ((addrTypeID == 11) ? string.Empty : dataParameterCollection[SP_fxsp_QP.pRecpName].Value.ToString());
                    qjob.SenderName = ((addrTypeID == 11) ? string.Empty : dataParameterCollection[SP_fxsp_QP.pSenderName].Value.ToString());
                    // Convert.ToInt32 and Convert.ToInt64 throw on DBNull, so a job row with a
                    // missing numeric output ends in the catch block instead of returning a
                    // partial QJob.
                    qjob.StorageID = Convert.ToInt32(dataParameterCollection[SP_fxsp_QP.pStorageID].Value);
                    qjob.TransactID = Convert.ToInt64(dataParameterCollection[SP_fxsp_QP.pMsgTransactID].Value);
                    qjob.TransmitID = Convert.ToInt64(dataParameterCollection[SP_fxsp_QP.pMsgTransmitID].Value);
                    qjob.UserID = Convert.ToInt64(dataParameterCollection[SP_fxsp_QP.pUserID].Value);
                }
            }
            catch (Exception ex)
            {
                // The error is recorded under the fax job group, then the plain throw rethrows it
                // with its original stack trace.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.FaxJob, ErrorLevel.Error);
                throw;
            }
            return qjob;
        }
    }
}
