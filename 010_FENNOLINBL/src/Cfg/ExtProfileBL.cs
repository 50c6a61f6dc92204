/*
 * Stores a domain's external-authentication profile and the records of its directory sync runs by
 * calling stored procedures through DbUtil. Create, Update and Delete write the profile keyed by
 * domain ID. CreateSyncRecord copies the profile's sync settings into a new sync record and
 * returns that record's ID, which UpdateSyncRecord takes to store a status and error text. Every
 * method follows the same pattern: fill a DataParameterCollection, run the procedure on the
 * connection string from the base class, and read the procedure's result ID output into the shared
 * _ResultID field. Any exception is logged and rethrown, and an action-trail entry is written
 * whenever that result is positive.
 */
using System;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.DL.DC;
using FENNOLIN.Log;
using FENNOLIN.BL;
using System.Data;

namespace FENNOLIN.BL.Cfg
{
    /// <summary>
    /// Business-layer class tied to one caller: the methods read _ConnStr, _UserID and _IPAddr from
    /// BaseBL for both the database call and the action trail. _ResultID is instance state that
    /// each method overwrites, so an instance always holds the outcome of its latest completed
    /// procedure call.
    /// </summary>
    public class ExtProfileBL : BaseBL, IF.Cfg.IExtProfileBL
    {
        #region Constructors

        /// <summary>
        /// Does nothing itself; the user ID, IP address and connection string go straight to
        /// BaseBL, and every later call on this instance acts as that user from that address.
        /// </summary>
        public ExtProfileBL(long userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr)
        {
        }

        #endregion

        #region IExtProfileBL Members

        /// <summary>
        /// Inserts the profile for obj.DomainID by sending every setting of obj to the create
        /// procedure, including the bind password and the default password for new users. The sizes
        /// given with the string parameters set each text parameter's length. Failures are logged
        /// at Medium level and rethrown, so the caller still sees them.
        /// </summary>
        public void Create(ExtProfile obj)
        {
            try
            {
                DataParameterCollection spParams = new DataParameterCollection();

                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pDomainID, obj.DomainID, DbType.Int64));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pIsExtAuthOn, obj.IsExtAuthOn, DbType.Boolean));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExtAuthServer, obj.Server, DbType.String, 100));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExtAuthDomain, obj.Domain, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExtAuthUserName, obj.UserName, DbType.String, 100));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExtAuthPwd, obj.PasswordX, DbType.String, 100));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExtAuthType, obj.AuthType, DbType.String, 50));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExtAuthProvider, obj.Provider, DbType.String, 25));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExtAuthOrgUnit, obj.OrganizationUnit, DbType.String, 2000));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExtAuthSecGroup, obj.SecurityGroup, DbType.String, 2000));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExtAuthFilter, obj.Filter, DbType.String, 2000));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pSyncMode, obj.SyncMode, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pSyncType, obj.SyncType, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pIsAutoSyncActive, obj.IsAutoSyncActive, DbType.Boolean));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pIsIncludeSubDomain, obj.IsIncludeSubDomain, DbType.Boolean));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pDefaultUserPwd, obj.DefaultUserPassword, DbType.String, 50));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pDefaultPreferAddrTypeID, obj.DefaultPreferAddrTypeID, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pIntervalValue, obj.IntervalValue, DbType.String, 10));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pIntervalType, obj.IntervalType, DbType.String, 10));
                // The next-sync date is added as DBNull first and is replaced only by a real date,
                // so a profile without a scheduled run sends NULL instead of a placeholder date.
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pAutoSyncNextDate, DBNull.Value, DbType.DateTime));
                // DateTime.MinValue, which is also default(DateTime), counts as unset. For
                // example, an ExtProfile whose AutoSyncNextDate was never assigned keeps DBNull,
                // while any later date is copied into the parameter's Value unchanged.
                if (obj.AutoSyncNextDate > DateTime.MinValue)
                    spParams[SP_fxsp_Domain_ExtAuth_Profile_cr.pAutoSyncNextDate].Value = obj.AutoSyncNextDate;

                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pCustomAttr, obj.CustomAttribute, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pPriority, obj.Priority, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pPrefixAppend, obj.PrefixAppend, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pMaxLength, obj.MaxLength, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pNewUserIBRHandle, obj.NewUserInboundRouteHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExistUserIBRHandle, obj.ExistUserInboundRouteHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pDelUserHandle, obj.DeleteUserHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pDelDomainHandle, obj.DeleteDomainHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pUserNameFormat, obj.UserNameFormat, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExchangeServer, obj.ExchangeServer, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pExchangeVersion, obj.ExchangeVersion, DbType.String, 25));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pFbaEnable, obj.FBAEnabled, DbType.Boolean));
                // The procedure reports its outcome through this Int32 output. It starts with no
                // value and is read back after execution to decide whether an action trail is
                // written.
                spParams.Add(new OutputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_cr.pResultID, null, DbType.Int32));

                // Output values are only available in spParams after this call returns, so the
                // result must be read after it and not before.
                DbUtil.ExecuteSP(SP_fxsp_Domain_ExtAuth_Profile_cr.SP_Name, spParams, _ConnStr);

                // If the output comes back as a null reference, Convert.ToInt32 gives 0, which the
                // finally block treats as no result, so no trail entry is written.
                _ResultID = Convert.ToInt32(spParams[SP_fxsp_Domain_ExtAuth_Profile_cr.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logged in the Configuration error group. The bare throw then passes the same
                // exception on with its original stack trace, so callers must still handle it.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                // The finally block runs after both success and rethrow. The trail entry carries
                // the result ID, the acting user, an empty field, the domain ID as text and the
                // caller's IP. It is skipped when the result is zero or negative.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.DomainID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Overwrites the profile for obj.DomainID through the update procedure, using the same
        /// parameter set, types and sizes as Create. Unlike Create, failures are logged at High
        /// level before being rethrown.
        /// </summary>
        public void Update(ExtProfile obj)
        {
            try
            {
                DataParameterCollection spParams = new DataParameterCollection();

                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pDomainID, obj.DomainID, DbType.Int64));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pIsExtAuthOn, obj.IsExtAuthOn, DbType.Boolean));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExtAuthServer, obj.Server, DbType.String, 100));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExtAuthDomain, obj.Domain, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExtAuthUserName, obj.UserName, DbType.String, 100));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExtAuthPwd, obj.PasswordX, DbType.String, 100));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExtAuthType, obj.AuthType, DbType.String, 50));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExtAuthProvider, obj.Provider, DbType.String, 25));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExtAuthOrgUnit, obj.OrganizationUnit, DbType.String, 2000));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExtAuthSecGroup, obj.SecurityGroup, DbType.String, 2000));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExtAuthFilter, obj.Filter, DbType.String, 2000));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pSyncMode, obj.SyncMode, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pSyncType, obj.SyncType, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pIsAutoSyncActive, obj.IsAutoSyncActive, DbType.Boolean));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pIsIncludeSubDomain, obj.IsIncludeSubDomain, DbType.Boolean));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pDefaultUserPwd, obj.DefaultUserPassword, DbType.String, 50));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pDefaultPreferAddrTypeID, obj.DefaultPreferAddrTypeID, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pIntervalValue, obj.IntervalValue, DbType.String, 10));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pIntervalType, obj.IntervalType, DbType.String, 10));
                // Follows the same rule as Create: an AutoSyncNextDate equal to DateTime.MinValue
                // leaves the parameter as DBNull, and any later date takes its place.
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pAutoSyncNextDate, DBNull.Value, DbType.DateTime));
                if (obj.AutoSyncNextDate > DateTime.MinValue)
                    spParams[SP_fxsp_Domain_ExtAuth_Profile_cr.pAutoSyncNextDate].Value = obj.AutoSyncNextDate;

                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pCustomAttr, obj.CustomAttribute, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pPriority, obj.Priority, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pPrefixAppend, obj.PrefixAppend, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pMaxLength, obj.MaxLength, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pNewUserIBRHandle, obj.NewUserInboundRouteHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExistUserIBRHandle, obj.ExistUserInboundRouteHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pDelUserHandle, obj.DeleteUserHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pDelDomainHandle, obj.DeleteDomainHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pUserNameFormat, obj.UserNameFormat, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExchangeServer, obj.ExchangeServer, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pExchangeVersion, obj.ExchangeVersion, DbType.String, 25));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pFbaEnable, obj.FBAEnabled, DbType.Boolean));
                // This Int32 output carries the procedure's result and drives the trail check in
                // the finally block.
                spParams.Add(new OutputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Domain_ExtAuth_Profile_upd.SP_Name, spParams, _ConnStr);

                // Stored on the instance, so the finally block below and any later reader see this
                // call's result.
                _ResultID = Convert.ToInt32(spParams[SP_fxsp_Domain_ExtAuth_Profile_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logged at High level in the Configuration group, then rethrown unchanged.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.High);
                throw;
            }
            finally
            {
                // The trail entry is keyed by the profile's domain ID, the same as for Create.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.DomainID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Opens a sync record for obj's domain by copying the profile's directory settings and
        /// sync rules, and returns the new record's ID. The bind password, interval, next-sync
        /// date, auto-sync and on/off flags, Exchange settings and FBA flag are not sent. The
        /// acting user comes from _UserID, not from obj.
        /// </summary>
        public long CreateSyncRecord(ExtProfile obj, bool isAutoSync)
        {
            // Holds 0 only until the procedure has run. If an exception occurs, the method
            // rethrows and returns nothing.
            long ret = 0;
            try
            {
                DataParameterCollection spParams = new DataParameterCollection();

                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pUserID, _UserID, DbType.Int64));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncDomainID, obj.DomainID, DbType.Int64));
                // The initiator is sent as the text AUTO when isAutoSync is true and USER
                // otherwise; both fit the 15-character size.
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncInitiateBy, (isAutoSync) ? "AUTO" : "USER", DbType.String, 15));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncServer, obj.Server, DbType.String, 100));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncDomain, obj.Domain, DbType.String, 255));
                // Organization unit, security group and filter are sized 255 here, while Create
                // and Update use 2000 for the same profile values.
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncOrgUnit, obj.OrganizationUnit, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncSecGroup, obj.SecurityGroup, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncFilter, obj.Filter, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncDefaultPwd, obj.DefaultUserPassword, DbType.String, 50));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncUserName, obj.UserName, DbType.String, 100));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncAuthType, obj.AuthType, DbType.String, 50));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncProvider, obj.Provider, DbType.String, 25));

                // The sync rules that follow (mode, type, subdomains, address type, naming and the
                // handling codes for new, existing and deleted users and domains) come from the
                // profile unchanged. This lets the record describe how this run was configured.
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncMode, obj.SyncMode, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncType, obj.SyncType, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pIsIncludeSubDomain, obj.IsIncludeSubDomain, DbType.Boolean));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pDefaultPreferAddrTypeID, obj.DefaultPreferAddrTypeID, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pCustomAttr, obj.CustomAttribute, DbType.String, 255));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pPriority, obj.Priority, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pPrefixAppend, obj.PrefixAppend, DbType.String, 155));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pMaxLength, obj.MaxLength, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pNewUserIBRHandle, obj.NewUserInboundRouteHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pExistUserIBRHandle, obj.ExistUserInboundRouteHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pDelUserHandle, obj.DeleteUserHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pDelDomainHandle, obj.DeleteDomainHandle, DbType.Int32));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pUserNameFormat, obj.UserNameFormat, DbType.Int32));

                // This procedure has two outputs: the new record's ID as Int64, used as the return
                // value, and the usual Int32 result code for the trail.
                spParams.Add(new OutputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pSyncRecordID, null, DbType.Int64));
                spParams.Add(new OutputDataParameter(SP_fxsp_Domain_Sync_Record_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Domain_Sync_Record_cr.SP_Name, spParams, _ConnStr);

                // If the record ID output comes back as a null reference, it converts to 0, and
                // that 0 is what the caller receives.
                ret = Convert.ToInt64(spParams[SP_fxsp_Domain_Sync_Record_cr.pSyncRecordID].Value);

                // Read after the record ID. The trail in the finally block depends on this value,
                // not on the record ID.
                _ResultID = Convert.ToInt32(spParams[SP_fxsp_Domain_Sync_Record_cr.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.High);
                throw;
            }
            finally
            {
                // The trail names the domain being synced rather than the new sync record.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.DomainID.ToString(), _IPAddr);
            }

            return ret;
        }

        /// <summary>
        /// Stores the outcome of a sync run on the record with the given ID, normally one returned
        /// by CreateSyncRecord. The status ID and error text are passed through unchanged, with the
        /// text parameter sized at 1000 characters. Failures are logged at High level and rethrown.
        /// </summary>
        public void UpdateSyncRecord(long syncRecordID, int statusID, string errorInfo)
        {
            try
            {
                DataParameterCollection spParams = new DataParameterCollection();

                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_upd.pSyncRecordID, syncRecordID, DbType.Int64));
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_upd.pSyncStatusID, statusID, DbType.Int32));
                // Whatever errorInfo holds is handed to the procedure as is, whether it is empty,
                // null or long.
                spParams.Add(new InputDataParameter(SP_fxsp_Domain_Sync_Record_upd.pErrorInfo, errorInfo, DbType.String, 1000));
                spParams.Add(new OutputDataParameter(SP_fxsp_Domain_Sync_Record_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Domain_Sync_Record_upd.SP_Name, spParams, _ConnStr);

                // Replaces the instance's _ResultID, so the result of an earlier CreateSyncRecord
                // call on the same instance is no longer available afterwards.
                _ResultID = Convert.ToInt32(spParams[SP_fxsp_Domain_Sync_Record_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.High);
                throw;
            }
            finally
            {
                // Unlike the profile methods, this trail entry names the sync record ID rather
                // than a domain ID.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, syncRecordID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Removes the profile for domainId through the remove procedure, sending only the domain
        /// ID and reading back the result code. Failures are logged at Low level and then rethrown.
        /// </summary>
        public void Delete(long domainId)
        {
            try
            {
                DataParameterCollection spParams = new DataParameterCollection();

                spParams.Add(new InputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_rmv.pDomainID, domainId, DbType.Int64));
                spParams.Add(new OutputDataParameter(SP_fxsp_Domain_ExtAuth_Profile_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Domain_ExtAuth_Profile_rmv.SP_Name, spParams, _ConnStr);

                // The result code is read the same way as in the other methods; a positive value
                // leads to a trail entry naming the removed domain.
                _ResultID = Convert.ToInt32(spParams[SP_fxsp_Domain_ExtAuth_Profile_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logged at Low level in the Configuration group. The exception still reaches the
                // caller through the bare rethrow.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Low);
                throw;
            }
            finally
            {
                // The finally block runs on both paths. The trail is written only when the result
                // read above is positive, with domainId as the target text.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, domainId.ToString(), _IPAddr);
            }
        }

        #endregion
    }
}
