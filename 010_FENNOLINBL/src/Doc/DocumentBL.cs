/*
 * Writes document records through three stored procedures, one each for create, update and delete,
 * and reads back an integer result code. The result goes into the inherited _ResultID field.
 * Exceptions are logged under the Document group with severity Normal, High or Critical and then
 * rethrown. The finally block adds an action-trail entry only for a positive result. Create and
 * Update also put the document's UserID into that entry when it differs from the acting user.
 */
using FENNOLIN.BL.IF.Doc;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Log;
using System;
using System.Data;

namespace FENNOLIN.BL.Doc
{
    public class DocumentBL : BaseBL, IDocumentBL
    {
        public DocumentBL(long userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr)
        {

        }
        #region Document
        /// <summary>
        /// Inserts a document whose DocumentID comes from the caller rather than being generated
        /// here, together with its folder, type, storage and visibility ids.
        /// </summary>
        public void Create(Document obj)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pDocumentID, obj.DocumentID, DbType.Int64));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pUserID, obj.UserID, DbType.Int64));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pDocFolderID, obj.FolderID, DbType.Int32));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pDocTypeID, obj.DocTypeID, DbType.Int32));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pDocName, obj.DocName, DbType.String, 150));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pDocFileExt, obj.DocFileExt, DbType.String, 10));
                // UploadPath allows up to 1000 characters and DocFileExt 10. SizeBytes is declared
                // Int32 below, so the value must stay within 2,147,483,647.
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pUploadPath, obj.UploadPath, DbType.String, 1000));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pIsMerge, obj.IsMerge, DbType.Boolean));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pDesc, obj.Desc, DbType.String, 100));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pVisibilityID, obj.VisibilityID, DbType.Int32));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pSizeBytes, obj.SizeBytes, DbType.Int32));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pStorageID, obj.StorageID, DbType.Int32));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_cr.pIsDomainDoc, obj.IsDomainDoc, DbType.Boolean));
                dataParameters.Add(new OutputDataParameter(SP_fxsp_Doc_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Doc_cr.SP_Name, dataParameters, _ConnStr);

                // Read before leaving try so that the finally block tests this call's result.
                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_Doc_cr.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Normal);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The fourth argument is empty when the acting user is the document's UserID,
                    // and that id as text otherwise. For example, acting user 7 on a document with
                    // UserID 12 logs "12", while on a document with UserID 7 it logs an empty
                    // string.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == obj.UserID ? string.Empty : obj.UserID.ToString(), obj.DocumentID.ToString(), _IPAddr);
                }
            }
        }
        /// <summary>
        /// Sends only name, folder, visibility, description and size. UserID is not passed to the
        /// procedure but is still compared in the trail entry, so the caller must fill it.
        /// </summary>
        public void Update(Document obj)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_upd.pDocumentID, obj.DocumentID, DbType.Int64));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_upd.pDocName, obj.DocName, DbType.String, 150));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_upd.pDocFolderID, obj.FolderID, DbType.Int32));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_upd.pVisibilityID, obj.VisibilityID, DbType.Int32));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_upd.pDesc, obj.Desc, DbType.String, 100));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_upd.pSizeBytes, obj.SizeBytes, DbType.Int32));
                dataParameters.Add(new OutputDataParameter(SP_fxsp_Doc_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Doc_upd.SP_Name, dataParameters, _ConnStr);

                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_Doc_upd.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == obj.UserID ? string.Empty : obj.UserID.ToString(), obj.DocumentID.ToString(), _IPAddr);
                }
            }
        }
        /// <summary>
        /// Deletes by id alone. The trail entry carries no second user id, and failures are logged
        /// as Critical.
        /// </summary>
        public void Delete(long documentID)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_rmv.pDocumentID, documentID, DbType.Int64));
                dataParameters.Add(new OutputDataParameter(SP_fxsp_Doc_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Doc_rmv.SP_Name, dataParameters, _ConnStr);

                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_Doc_rmv.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, documentID.ToString(), _IPAddr);
                }
            }
        }
        #endregion
    }
}
