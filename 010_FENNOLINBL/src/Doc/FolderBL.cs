/*
 * Manages two kinds of folders through stored procedures. Document folders carry a domain flag and
 * a visibility id, while personal folders belong to a user and sit under a parent folder. Every
 * method fills a parameter collection from a Folder or id, runs its procedure with
 * DbUtil.ExecuteSP and stores the integer result output in the inherited _ResultID field.
 * Exceptions are logged under the DocFolder group and rethrown, and a trail entry carrying the
 * folder id is written only when that result is positive. The two create methods also read a new
 * folder id from a second output parameter, write it into the passed Folder and return it.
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
    public class FolderBL : BaseBL, IFolderBL
    {
        public FolderBL(long userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr)
        {

        }
        #region Document
        /// <summary>
        /// Creates a document folder and returns its id. The caller's FolderID is replaced only
        /// when the procedure returns a non-empty id.
        /// </summary>
        public int CreateDocument(Folder obj)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_Folder_cr.pUserID, obj.UserID, DbType.Int64));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_Folder_cr.pDocFolderName, obj.FolderName, DbType.String, 150));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_Folder_cr.pIsDomainFolder, obj.IsDomainFolder, DbType.Boolean));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_Folder_cr.pVisibilityID, obj.VisibilityID, DbType.Int32));
                // The new folder id comes back here, separate from the result code read below.
                dataParameters.Add(new OutputDataParameter(SP_fxsp_Doc_Folder_cr.pDocFolderID, null, DbType.Int32));
                dataParameters.Add(new OutputDataParameter(SP_fxsp_Doc_Folder_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Doc_Folder_cr.SP_Name, dataParameters, _ConnStr);

                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_Doc_Folder_cr.pResultID].Value);

                // If the output holds DBNull, its ToString is an empty string, so the assignment
                // is skipped and obj.FolderID keeps whatever the caller set.
                if (!string.IsNullOrWhiteSpace(dataParameters[SP_fxsp_Doc_Folder_cr.pDocFolderID].Value.ToString()))
                {
                    obj.FolderID = Convert.ToInt32(dataParameters[SP_fxsp_Doc_Folder_cr.pDocFolderID].Value);
                }

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DocFolder, ErrorLevel.Normal);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // obj.FolderID already holds the new id at this point if one was returned, so
                    // the trail records it.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.FolderID.ToString(), _IPAddr);
                }
            }

            // Reached only when no exception was thrown, because the catch rethrows after logging.
            return obj.FolderID;
        }
        /// <summary>
        /// Changes a document folder's name and visibility for the given user. No domain flag is
        /// sent, and visibility goes through the procedure's pVisibility parameter.
        /// </summary>
        public void UpdateDocument(Folder obj)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_Folder_upd.pDocFolderID, obj.FolderID, DbType.Int32));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_Folder_upd.pUserID, obj.UserID, DbType.Int64));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_Folder_upd.pDocFolderName, obj.FolderName, DbType.String, 150));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_Folder_upd.pVisibility, obj.VisibilityID, DbType.Int32));
                dataParameters.Add(new OutputDataParameter(SP_fxsp_Doc_Folder_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Doc_Folder_upd.SP_Name, dataParameters, _ConnStr);

                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_Doc_Folder_upd.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DocFolder, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.FolderID.ToString(), _IPAddr);
                }
            }
        }
        /// <summary>
        /// Removes a document folder by its id alone, with no user id. Failures are logged as
        /// Critical.
        /// </summary>
        public void DeleteDocument(int folderID)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_Doc_Folder_rmv.pDocFolderID, folderID, DbType.Int32));

                dataParameters.Add(new OutputDataParameter(SP_fxsp_Doc_Folder_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Doc_Folder_rmv.SP_Name, dataParameters, _ConnStr);

                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_Doc_Folder_rmv.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DocFolder, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, folderID.ToString(), _IPAddr);
                }
            }
        }
        #endregion

        #region Personal
        /// <summary>
        /// Creates a personal folder under ParentFolderID for obj.UserID. The name is limited to
        /// 100 characters here, against 150 for document folders.
        /// </summary>
        public int CreatePersonal(Folder obj)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_PFolder_cr.pUserID, obj.UserID, DbType.Int64));
                dataParameters.Add(new InputDataParameter(SP_fxsp_PFolder_cr.pNewFolderName, obj.FolderName, DbType.String, 100));
                dataParameters.Add(new InputDataParameter(SP_fxsp_PFolder_cr.pNewParentFolderID, obj.ParentFolderID, DbType.Int32));

                dataParameters.Add(new OutputDataParameter(SP_fxsp_PFolder_cr.pNewFolderID, null, DbType.Int32));
                dataParameters.Add(new OutputDataParameter(SP_fxsp_PFolder_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_PFolder_cr.SP_Name, dataParameters, _ConnStr);

                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_PFolder_cr.pResultID].Value);

                // Same DBNull check as for document folders: an empty output leaves the caller's
                // FolderID in place, and that value is then logged and returned.
                if (!string.IsNullOrWhiteSpace(dataParameters[SP_fxsp_PFolder_cr.pNewFolderID].Value.ToString()))
                {
                    obj.FolderID = Convert.ToInt32(dataParameters[SP_fxsp_PFolder_cr.pNewFolderID].Value);
                }

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DocFolder, ErrorLevel.Normal);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.FolderID.ToString(), _IPAddr);
                }
            }
            // Returns either the id the procedure produced or the FolderID the caller passed in.
            return obj.FolderID;
        }
        /// <summary>
        /// Renames personal folder FolderID for UserID. Only the name is sent, not the parent, so
        /// the folder stays where it is.
        /// </summary>
        public void RenamePersonal(Folder obj)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_PFolder_rnm.pUserID, obj.UserID, DbType.Int64));
                dataParameters.Add(new InputDataParameter(SP_fxsp_PFolder_rnm.pFolderID, obj.FolderID, DbType.Int32));
                dataParameters.Add(new InputDataParameter(SP_fxsp_PFolder_rnm.pNewFolderName, obj.FolderName, DbType.String, 100));

                dataParameters.Add(new OutputDataParameter(SP_fxsp_PFolder_rnm.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_PFolder_rnm.SP_Name, dataParameters, _ConnStr);

                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_PFolder_rnm.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DocFolder, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.FolderID.ToString(), _IPAddr);
                }
            }
        }
        /// <summary>
        /// Identifies the personal folder by both UserID and FolderID and takes the whole Folder,
        /// whereas DeleteDocument takes only an id.
        /// </summary>
        public void DeletePersonal(Folder obj)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_PFolder_rmv.pUserID, obj.UserID, DbType.Int64));
                dataParameters.Add(new InputDataParameter(SP_fxsp_PFolder_rmv.pFolderID, obj.FolderID, DbType.Int32));

                dataParameters.Add(new OutputDataParameter(SP_fxsp_PFolder_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_PFolder_rmv.SP_Name, dataParameters, _ConnStr);

                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_PFolder_rmv.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DocFolder, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // Logs the folder id from the passed object, since this procedure returns no
                    // id.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.FolderID.ToString(), _IPAddr);
                }
            }
        }
        #endregion        
    }
}
