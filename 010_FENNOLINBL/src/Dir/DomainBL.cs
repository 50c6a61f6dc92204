/*
 * Creates, updates, deletes and moves directory domains. Each method runs one stored procedure
 * through DL.DC.DbUtil.ExecuteSP and reads an integer result code into the inherited field
 * _ResultID. Every method logs a failure under the MgmtDomain group and rethrows it. Its finally
 * block writes an action trail entry for the domain only when that code is positive.
 */
using System;
using System.Linq;
using System.Data;
using Polly;

namespace FENNOLIN.BL.Dir
{
    using Log = FENNOLIN.Log;
    /// <summary>
    /// Declares no fields of its own; the user, address, connection and result code all come from
    /// BaseBL.
    /// </summary>
    public class DomainBL : BaseBL, IF.Dir.IDomainBL
    {
        public DomainBL(long userID, string ipAddr, DL.DC.DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {
        }

        /// <summary>
        /// Inserts a domain under obj.ParentDomainID, stores the new ID in obj.DomainID and returns
        /// it, so the caller's object is changed in place.
        /// </summary>
        public long Create(Entity.Dir.Domain obj)
        {
            try
            {
                DL.DC.DataParameterCollection Params = new DL.DC.DataParameterCollection();
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_cr.pParentDomainID, obj.ParentDomainID, DbType.Int64));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_cr.pDomainName, obj.DomainName, DbType.String, 100));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_cr.pDomainDesc, obj.Description, DbType.String, 100));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_cr.pSyncObjectID, (obj.SyncObjectID ?? ""), DbType.String, 255)); // sp does not do NULL checking; sometimes get from other BL, not only via UI
                // DID is sent as a string of at most 32 characters and, unlike SyncObjectID, is
                // passed on without a null substitute.
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_cr.pDID, obj.DID, DbType.String, 32));
                // The new domain ID comes back as a 64-bit output, while the result code is a
                // 32-bit output.
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Domain_cr.pDomainID, null, DbType.Int64));
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Domain_cr.pResultID, null, DbType.Int32));

                DL.DC.DbUtil.ExecuteSP(DL.Lib.SP.SP_fxsp_Domain_cr.SP_Name, Params, _ConnStr);
                _ResultID = Convert.ToInt32(Params[DL.Lib.SP.SP_fxsp_Domain_cr.pResultID].Value);

                // An empty or whitespace output leaves obj.DomainID as the caller set it, so that
                // value is both logged and returned.
                if (!string.IsNullOrWhiteSpace(Params[DL.Lib.SP.SP_fxsp_Domain_cr.pDomainID].Value.ToString()))
                    obj.DomainID = Convert.ToInt64(Params[DL.Lib.SP.SP_fxsp_Domain_cr.pDomainID].Value);
            }
            catch (Exception ex)
            {
                // Creation failures are logged at ERROR, deletions at INFO, and updates and moves
                // at WARNING, and all are rethrown.
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.MgmtDomain, Log.ErrorLevel.ERROR);
                throw;
            }
            finally
            {
                // The fourth argument is always empty in this class, and the domain ID is the
                // logged target.
                if (_ResultID > 0)
                    Log.LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.DomainID.ToString(), _IPAddr);
            }
            // Reached only on success, because the catch rethrows.
            return obj.DomainID;
        }

        /// <summary>
        /// Sends a new name, description and active flag for obj.DomainID. The parent is not sent
        /// here, because Move is the method that changes it.
        /// </summary>
        public void Update(Entity.Dir.Domain obj)
        {
            try
            {
                DL.DC.DataParameterCollection Params = new DL.DC.DataParameterCollection();
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_upd.pDomainID, obj.DomainID, DbType.Int64));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_upd.pDomainName, obj.DomainName, DbType.String, 100));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_upd.pDomainDesc, obj.Description, DbType.String, 100));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_upd.pIsActive, obj.IsActive, DbType.Boolean));
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Domain_upd.pResultID, null, DbType.Int32));

                DL.DC.DbUtil.ExecuteSP(DL.Lib.SP.SP_fxsp_Domain_upd.SP_Name, Params, _ConnStr);
                _ResultID = Convert.ToInt32(Params[DL.Lib.SP.SP_fxsp_Domain_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.MgmtDomain, Log.ErrorLevel.WARNING);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    Log.LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.DomainID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Deletes a domain given only its ID and logs that ID when the result code is positive.
        /// </summary>
        public void Delete(long domainID)
        {
            try
            {
                DL.DC.DataParameterCollection Params = new DL.DC.DataParameterCollection();
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_rmv.pDomainID, domainID, DbType.Int64));
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Domain_rmv.pResultID, null, DbType.Int32));

                DL.DC.DbUtil.ExecuteSP(DL.Lib.SP.SP_fxsp_Domain_rmv.SP_Name, Params, _ConnStr);
                _ResultID = Convert.ToInt32(Params[DL.Lib.SP.SP_fxsp_Domain_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.MgmtDomain, Log.ErrorLevel.INFO);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    Log.LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, domainID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Places domainID under newParentID through fxsp_Domain_mov. Only the moved domain's ID is
        /// logged, not the old or the new parent.
        /// </summary>
        public void Move(long domainID, long newParentID)
        {
            try
            {
                DL.DC.DataParameterCollection Params = new DL.DC.DataParameterCollection();
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_mov.pDomainID, domainID, DbType.Int64));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Domain_mov.pMoveToDomainID, newParentID, DbType.Int64));
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Domain_mov.pResultID, null, DbType.Int32));

                DL.DC.DbUtil.ExecuteSP(DL.Lib.SP.SP_fxsp_Domain_mov.SP_Name, Params, _ConnStr);
                _ResultID = Convert.ToInt32(Params[DL.Lib.SP.SP_fxsp_Domain_mov.pResultID].Value);
            }
            catch (Exception ex)
            {
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.MgmtDomain, Log.ErrorLevel.WARNING);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    Log.LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, domainID.ToString(), _IPAddr);
            }
        }
    }
}
