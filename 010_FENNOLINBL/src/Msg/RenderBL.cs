/*
 * Reads and writes render records and render jobs: each data method packs its arguments into a
 * DataParameterCollection and runs one stored procedure or inline SQL statement through DbUtil,
 * using the connection string held by the BaseBL base. Create, CreateIB, Update and
 * UpdatePageCount write render rows. CreateJob, ReRenderJob and ByPassRenderJob write job rows.
 * PickJob and DropJob both go through PickAndDropJob, which reads eleven output parameters back
 * into a fresh RenderDocJob. Every method logs a failure through LoggerManager and rethrows it, so
 * callers still receive the original exception.
 */
using System;
using System.Linq;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.DL.DC;
using System.Data;
using SP = FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Job;
using FENNOLIN.DL.Lib.SP;

namespace FENNOLIN.BL.Msg
{
    using Log = FENNOLIN.Log;
	public class RenderBL : BaseBL, IRenderBL
	{
		/// <summary>
		/// All three values go to BaseBL, and the class declares no fields of its own; the _ConnStr
		/// used by every method below is inherited from there.
		/// </summary>
		public RenderBL(long userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr) { }


		/// <summary>
		/// Writes a render result against an existing render job, identified by obj.RenderJobID,
		/// through SP_fxsp_WF_Render_cr with eight input parameters.
		/// </summary>
		public void Create(FENNOLIN.Entity.Msg.Render obj)
		{
			try
			{         
				DataParameterCollection p = new DataParameterCollection();
				p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_cr.pRenderJobID, obj.RenderJobID, System.Data.DbType.Int64));
				p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_cr.pOpSizeBytes, obj.OpSizeBytes, System.Data.DbType.Int32));
				p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_cr.pPageCount, obj.PageCount, System.Data.DbType.Int32));
                // The entity's FullPath is what is sent as the final TIF path, declared with a
                // size of 255.
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_cr.pFinalTifPath, obj.FullPath, DbType.String, 255));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_cr.pStorageID, obj.StorageID, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_cr.pRenderStatus, obj.RenderStatus, DbType.Int32));
				p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_cr.pErrorInfo, obj.ErrorInfo, System.Data.DbType.String, 255));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_cr.pSourceID, obj.SourceID, DbType.Int64));

                DbUtil.ExecuteSP(SP.SP_fxsp_WF_Render_cr.SP_Name, p, _ConnStr);
			}
			catch (Exception ex)
			{
				// Failures here are logged at ERROR level in the message group, and the bare throw
				// keeps the original stack trace for the caller.
				Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.LAYER_BL_MSG, Log.ErrorLevel.ERROR);
				throw;
			}
		}

        /// <summary>
        /// Like Create, but keyed by SourceID instead of a render job ID, and it sends no status or
        /// error info; OpSizeBytes is passed to the procedure's pSizeBytes parameter.
        /// </summary>
        public void CreateIB(FENNOLIN.Entity.Msg.Render obj)
        {
            try
            {
                DataParameterCollection p = new DataParameterCollection();
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_IB_cr.pSourceID, obj.SourceID, System.Data.DbType.Int64));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_IB_cr.pSizeBytes, obj.OpSizeBytes, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_IB_cr.pPageCount, obj.PageCount, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_IB_cr.pFinalTifPath, obj.FullPath, DbType.String, 255));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_IB_cr.pStorageID, obj.StorageID, System.Data.DbType.Int32));

                DbUtil.ExecuteSP(SP.SP_fxsp_WF_Render_IB_cr.SP_Name, p, _ConnStr);
            }
            catch (Exception ex)
            {
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.LAYER_BL_MSG, Log.ErrorLevel.ERROR);
                throw;
            }
        }

        /// <summary>
        /// Rewrites size, page count, path, storage, status and error info of the render row
        /// identified by obj.RenderingID; RenderJobID and SourceID are not sent.
        /// </summary>
        public void Update(FENNOLIN.Entity.Msg.Render obj)
		{
			try
			{
				DataParameterCollection p = new DataParameterCollection();
				p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_upd.pRenderingID, obj.RenderingID, System.Data.DbType.Int64));
				p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_upd.pOpSizeBytes, obj.OpSizeBytes, System.Data.DbType.Int32));
				p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_upd.pPageCount, obj.PageCount, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_upd.pFinalTifPath, obj.FullPath, DbType.String, 255));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_upd.pStorageID, obj.StorageID, System.Data.DbType.Int32));
				p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_upd.pRenderStatus, obj.RenderStatus, DbType.Int32));
				p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_upd.pErrorInfo, obj.ErrorInfo, System.Data.DbType.String, 255));

                DbUtil.ExecuteSP(SP.SP_fxsp_WF_Render_upd.SP_Name, p, _ConnStr);
			}
			catch (Exception ex)
			{
				// Unlike Create, a failed update is logged only at WARN level before being
				// rethrown.
				Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.LAYER_BL_MSG, Log.ErrorLevel.WARN);
				throw;
			}
		}

        /// <summary>
        /// Changes only the page count, locating the row by source ID rather than rendering ID.
        /// </summary>
        public void UpdatePageCount(long sourceID, int pageCount)
        {
            try
            {
                DataParameterCollection p = new DataParameterCollection();
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_PageCount_upd.pSourceID, sourceID, System.Data.DbType.Int64));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_PageCount_upd.pPageCount, pageCount, System.Data.DbType.Int32));
     
                DbUtil.ExecuteSP(SP.SP_fxsp_WF_Render_PageCount_upd.SP_Name, p, _ConnStr);
            }
            catch (Exception ex)
            {
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.LAYER_BL_MSG, Log.ErrorLevel.WARN);
                throw;
            }
        }

        /// <summary>
        /// Registers a new render job for a source; the output file type is declared with a size of
        /// 20 here, while ByPassRenderJob declares 50 for the same field.
        /// </summary>
        public void CreateJob(RenderDocJob obj)
        {
            try
            {
                DataParameterCollection p = new DataParameterCollection();
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_Job_cr.pSourceID, obj.SourceID, System.Data.DbType.Int64));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_Job_cr.pSourceTypeID, obj.SourceTypeID, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_Job_cr.pXmlJobFilePath, obj.XmlJobFilePath, DbType.String, 255));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_Job_cr.pOutputFileType, obj.OutputFileType, DbType.String, 20));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_Job_cr.pStorageID, obj.StorageID, System.Data.DbType.Int32));

                DbUtil.ExecuteSP(SP.SP_fxsp_WF_Render_Job_cr.SP_Name, p, _ConnStr);
            }
            catch (Exception ex)
            {
                // Job-related methods log under the render-job error group instead of the message
                // group.
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.LAYER_BL_RENDERJOB, Log.ErrorLevel.ERROR);
                throw;
            }
        }

        /// <summary>
        /// Returns null when the procedure hands back no job ID or one that is not above zero (see
        /// PickAndDropJob).
        /// </summary>
        public RenderDocJob PickJob(RenderDocJob obj)
        {
            return PickAndDropJob(obj, (int)RenderJobTypeEnum.Pick);
        }

        /// <summary>
        /// Unlike PickJob, this never returns null on success: the Drop case fills the result even
        /// when no job ID comes back.
        /// </summary>
        public RenderDocJob DropJob(RenderDocJob obj)
        {
            return PickAndDropJob(obj, (int)RenderJobTypeEnum.Drop);
        }

        /// <summary>
        /// Sends only the source ID to the re-render procedure; the method returns nothing, so
        /// callers cannot tell from it whether a job was affected.
        /// </summary>
        public void ReRenderJob(long sourceID)
        {
            try
            {
                DataParameterCollection p = new DataParameterCollection();
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_Job_ReRender.pSourceID, sourceID, System.Data.DbType.Int64));


                DbUtil.ExecuteSP(SP.SP_fxsp_WF_Render_Job_ReRender.SP_Name, p, _ConnStr);
            }
            catch (Exception ex)
            {
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.LAYER_BL_RENDERJOB, Log.ErrorLevel.WARN);
                throw;
            }
        }

        /// <summary>
        /// Records a job together with its rendered output in one call: job fields come from obj,
        /// while size, pages, TIF path, TIF storage and document ID come from the separate
        /// arguments.
        /// </summary>
        public void ByPassRenderJob(RenderDocJob obj, int sizeBytes, int pageCount, string finalTifPath, int tifStorageID, long docID)
        {
            try
            {        
                DataParameterCollection p = new DataParameterCollection();
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pSourceID, obj.SourceID, System.Data.DbType.Int64));
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pSourceTypeID, obj.SourceTypeID, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pXmlJobFilePath, obj.XmlJobFilePath, DbType.String, 255));
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pOutputFileType, obj.OutputFileType, DbType.String, 50));
                // obj.StorageID is sent as the XML file's storage, distinct from tifStorageID for
                // the rendered file.
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pXmlStorageID, obj.StorageID, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pOpSizeBytes, sizeBytes, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pPageCount, pageCount, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pFinalTifPath, finalTifPath, DbType.String, 255));
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pTifStorageID, tifStorageID, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pRenderStatus, obj.RenderStatus, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pErrorInfo, obj.ErrorInfo, System.Data.DbType.String, 255));
                p.Add(new InputDataParameter(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.pXsactDocID, docID, System.Data.DbType.Int64));

                DbUtil.ExecuteSP(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_byPass.SP_Name, p, _ConnStr);
            }
            catch (Exception ex)
            {
                // Failures here are logged at FATAL level.
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.LAYER_BL_RENDERJOB, Log.ErrorLevel.FATAL);
                throw;
            }
        }

        /// <summary>
        /// Returns the render row for the first transaction (sequence 1) of a message, or null when
        /// the query yields no row.
        /// </summary>
        public FENNOLIN.Entity.Msg.Render FindRenderByMessageId(long msgId)
        {
            FENNOLIN.Entity.Msg.Render render = new FENNOLIN.Entity.Msg.Render();
            try
            {
                var par = new DataParameterCollection();
                // The inline SQL below uses this named parameter, so the name must match
                // @xMessageID in the text.
                par.Add(new InputDataParameter("@xMessageID", msgId, System.Data.DbType.Int64));

                // NOLOCK reads without taking shared locks, so uncommitted rows may be seen. A row
                // is kept for message type 2 in any case, or for type 1 only when the joined
                // render status is 0. Because the render table is LEFT JOINed, a type-2 message
                // with no render row still returns a row whose r columns are all empty.
                var data = DbUtil.Queryable<FENNOLIN.Entity.Msg.Render>(
                    @"SELECT r.*
									FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
											LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (t.xDocumentID = r.xSourceID)
											LEFT OUTER join dbo.fxtb_Messages m WITH (NOLOCK) on (m.xmessageid = t.xmessageID)
									WHERE t.xMessageID = @xMessageID 
									AND t.xMsgTransactSeq = 1 
											AND (m.xmsgtypeid = 2 OR (m.xmsgtypeid = 1 AND r.xRenderStatus = 0));"
                                    , par, CommandType.Text, _ConnStr);

                // If several rows match, only the first is kept.
                if (data != null && data.Any())
                {
                    render = data.FirstOrDefault();
                }
                else
                {
                    // The Render created above is discarded here, so callers must check for null.
                    render = null;
                }
            }
            catch (Exception ex)
            {
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.LAYER_BL_MSG, Log.ErrorLevel.FATAL);
                throw;
            }

            return render;
        }

        /// <summary>
        /// Sets the output file name and full path of one render row directly with an UPDATE
        /// statement; both string parameters are added without a declared size.
        /// </summary>
        public void UpdateOpFileNameRenderTable(long xRenderingID, string xOpFileName, string xFullPath)
        {
            try
            {
                var par = new DataParameterCollection();
                par.Add(new InputDataParameter("@xRenderingID", xRenderingID, System.Data.DbType.Int64));
                par.Add(new InputDataParameter("@xOpFileName", xOpFileName, System.Data.DbType.String));
                par.Add(new InputDataParameter("@xFullPath", xFullPath, System.Data.DbType.String));

                DbUtil.ExecuteQueryOnly("UPDATE fxtb_wf_render set xOpFileName = @xOpFileName, xFullPath = @xFullPath where xRenderingID = @xRenderingID;"
                                        , par, _ConnStr);
            }
            catch (Exception ex)
            {
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.LAYER_BL_RENDERJOB, Log.ErrorLevel.WARN);
                throw;
            }
        }


        /// <summary>
        /// Runs the pick-and-drop procedure with the job ID, the operation type, the status and the
        /// error info, then copies its output parameters into a new RenderDocJob.
        /// </summary>
        private RenderDocJob PickAndDropJob(RenderDocJob obj, int jobType)
        {
            RenderDocJob renderDocJob = new RenderDocJob();
            try
            {
                DataParameterCollection p = new DataParameterCollection();
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pRenderJobID, obj.RenderJobID, System.Data.DbType.Int64));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pRenderJobType, jobType, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pRenderStatus, obj.RenderStatus, System.Data.DbType.Int32));
                p.Add(new InputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pErrorInfo, obj.ErrorInfo, System.Data.DbType.String, 255));
                // Output parameters start as null and are filled by the procedure; the string
                // outputs need sizes so the provider can return their values.
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pPickedRenderJobID, null, DbType.Int64));
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pXmlJobFilePath, null, System.Data.DbType.String, 255));
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pIsReRender, null, DbType.Boolean));
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pMessageID, null, System.Data.DbType.Int64));
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pUserID, null, System.Data.DbType.Int64));
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pSourceTypeID, null, System.Data.DbType.Int32));
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pFaxReso, null, DbType.String, 20));
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pRenderType, null, DbType.String, 20));
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pRenderPageType, null, DbType.String, 20));
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pStorageID, null, DbType.Int32));
                p.Add(new OutputDataParameter(SP.SP_fxsp_WF_Render_Job_PickAndDrop.pSkipBlank, null, DbType.String, 255));

                DbUtil.ExecuteSP(FENNOLIN.DL.Lib.SP.SP_fxsp_WF_Render_Job_PickAndDrop.SP_Name, p, _ConnStr);

                // A DBNull output prints as an empty string, so this check leaves RenderJobID at
                // its default of 0 when the procedure returns no job.
                if (!string.IsNullOrWhiteSpace(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pPickedRenderJobID].Value.ToString().Trim()))
                {
                    renderDocJob.RenderJobID = Convert.ToInt64(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pPickedRenderJobID].Value);
                }


                // Example: a Pick call whose output job ID is empty keeps RenderJobID at 0, so the
                // else branch returns null, meaning no job was picked. A Drop call always enters
                // this branch, whatever the ID.
                if ((renderDocJob.RenderJobID > 0 && jobType == (int)RenderJobTypeEnum.Pick) || jobType == (int)RenderJobTypeEnum.Drop)
                {
                    // This value, and the three string fields set further down, are copied without
                    // a blank check, so a DBNull output becomes an empty string rather than null.
                    renderDocJob.XmlJobFilePath = p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pXmlJobFilePath].Value.ToString();

                    if (!string.IsNullOrWhiteSpace(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pIsReRender].Value.ToString().Trim()))
                    {
                        renderDocJob.IsReRender = Convert.ToBoolean(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pIsReRender].Value);
                    }

                    if (!string.IsNullOrWhiteSpace(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pMessageID].Value.ToString().Trim()))
                    {
                        // The procedure's message ID output is stored as the job's SourceID.
                        renderDocJob.SourceID = Convert.ToInt64(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pMessageID].Value.ToString());
                    }

                    if (!string.IsNullOrWhiteSpace(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pUserID].Value.ToString().Trim()))
                    {
                        renderDocJob.UserID = Convert.ToInt64(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pUserID].Value.ToString());
                    }

                    if (!string.IsNullOrWhiteSpace(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pSourceTypeID].Value.ToString().Trim()))
                    {
                        renderDocJob.SourceTypeID = Convert.ToInt32(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pSourceTypeID].Value.ToString());
                    }

                    // The fax resolution output becomes OutputReso and the render type becomes
                    // OutputFileType.
                    renderDocJob.OutputReso = p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pFaxReso].Value.ToString();
                    renderDocJob.OutputFileType = p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pRenderType].Value.ToString();
                    renderDocJob.PageType = p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pRenderPageType].Value.ToString();

                    if (!string.IsNullOrWhiteSpace(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pStorageID].Value.ToString().Trim()))
                    {
                        renderDocJob.StorageID = Convert.ToInt32(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pStorageID].Value.ToString());
                    }

                    // SkipBlank arrives as a string: it is parsed as an integer, then any non-zero
                    // value maps to true ("0" gives false, "1" or "2" give true). Text that is not
                    // numeric throws, and the exception is logged as FATAL and rethrown. Unlike
                    // the other checks, this one does not trim the value first.
                    if (!string.IsNullOrWhiteSpace(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pSkipBlank].Value.ToString()))
                    {
                        renderDocJob.SkipBlank = Convert.ToBoolean(Convert.ToInt32(p[SP.SP_fxsp_WF_Render_Job_PickAndDrop.pSkipBlank].Value));
                    }
                }
                else
                {
                    // Null tells PickJob callers that no job was picked.
                    renderDocJob = null;
                }
            }
            catch (Exception ex)
            {
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.LAYER_BL_RENDERJOB, Log.ErrorLevel.FATAL);
                throw;
            }

            return renderDocJob;
        }

    }
}
