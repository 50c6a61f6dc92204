/*
 * Saves document storage definitions to the database, one stored procedure each for create, update
 * and delete. Each method maps DocStore fields onto typed, length-limited parameters, runs the
 * procedure through DbUtil.ExecuteSP and reads its integer result output into the inherited
 * _ResultID field. Any exception is logged with a severity that rises from create to delete, then
 * rethrown. The finally block writes an action-trail entry only when the result is positive.
 * _ResultID is a field on the object rather than a local, so calls made on one instance share it.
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
    public class DocStoreBL : BaseBL, IDocStoreBL
    {
        /// <summary>
        /// The methods use _UserID, _IPAddr and _ConnStr for the procedure call and the audit
        /// entry.
        /// </summary>
        public DocStoreBL(long userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr)
        {

        }
        #region Document Store
        /// <summary>
        /// Inserts a new storage definition. No storage id is sent, and only the procedure's result
        /// code is read back.
        /// </summary>
        public void Create(DocStore obj)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                // The trailing numbers are the declared parameter lengths: 50 for Name, 255 for
                // each path and 150 for the login password. Keep them in step with the procedure
                // when either side changes.
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_cr.pName, obj.Name, DbType.String, 50));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_cr.pLabel, obj.Label, DbType.String, 100));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_cr.pAddrRootPath, obj.AddrRootPath, DbType.String, 255));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_cr.pAddrMaskPath, obj.AddrMaskPath, DbType.String, 255));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_cr.pDesc, obj.Description, DbType.String, 100));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_cr.pLoginName, obj.LoginName, DbType.String, 100));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_cr.pLoginPwd, obj.LoginPwd, DbType.String, 150));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_cr.pIsEncrypted, obj.IsEncrypted, DbType.Boolean));
              
                // Starts as null and is filled by the procedure. Its value decides whether an
                // audit entry is written.
                dataParameters.Add(new OutputDataParameter(SP_fxsp_Storage_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Storage_cr.SP_Name, dataParameters, _ConnStr);

                // Set before leaving the try so that the finally check sees this call's result.
                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_Storage_cr.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DocStore, ErrorLevel.Normal);
                // The bare throw keeps the original stack trace after the error is logged at
                // Normal level.
                throw;
            }
            finally
            {
                // Runs on both success and failure, and a zero or negative result writes no trail
                // entry. For create, the object id argument is empty because no new id is read
                // back.
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, string.Empty, _IPAddr);
                }
            }
        }
        /// <summary>
        /// Same shape as Create, but keyed by StorageID, which is sent as Int64. Failures are
        /// logged at High severity.
        /// </summary>
        public void Update(DocStore obj)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_upd.pStorageID, obj.StorageID, DbType.Int64));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_upd.pName, obj.Name, DbType.String, 50));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_upd.pLabel, obj.Label, DbType.String, 100));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_upd.pAddrRootPath, obj.AddrRootPath, DbType.String, 255));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_upd.pAddrMaskPath, obj.AddrMaskPath, DbType.String, 255));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_upd.pDesc, obj.Description, DbType.String, 100));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_upd.pLoginName, obj.LoginName, DbType.String, 100));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_upd.pLoginPwd, obj.LoginPwd, DbType.String, 150));
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_upd.pIsEncrypted, obj.IsEncrypted, DbType.Boolean));
               
                dataParameters.Add(new OutputDataParameter(SP_fxsp_Storage_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Storage_upd.SP_Name, dataParameters, _ConnStr);

                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_Storage_upd.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DocStore, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The trail records the id of the storage that was updated.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.StorageID.ToString(), _IPAddr);
                }
            }
        }
        /// <summary>
        /// Removes a storage by id, widening the int argument to an Int64 parameter. Failures are
        /// logged as Critical.
        /// </summary>
        public void Delete(int storageID)
        {
            try
            {
                DataParameterCollection dataParameters = new DataParameterCollection();
                dataParameters.Add(new InputDataParameter(SP_fxsp_Storage_rmv.pStorageID, storageID, DbType.Int64));
                dataParameters.Add(new OutputDataParameter(SP_fxsp_Storage_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Storage_rmv.SP_Name, dataParameters, _ConnStr);

                _ResultID = Convert.ToInt32(dataParameters[SP_fxsp_Storage_rmv.pResultID].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DocStore, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, storageID.ToString(), _IPAddr);
                }
            }
        }
        #endregion
    }
}
