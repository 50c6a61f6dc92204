/*
 * Maintains email-map records that tie an external domain string to a domain ID, with
 * subdomain-search and anonymous-user options, and looks up which user account an email name and
 * address resolve to. Each method fills a DataParameterCollection for one stored procedure and
 * runs it through DbUtil with the base-class connection string. Create, Update and Delete read a
 * result ID into the shared _ResultID field, write an action trail keyed by map ID when it is
 * positive, and rethrow failures after logging them under ExtAuthentication. Check instead logs at
 * Debug level and returns 0.
 */
using System;
using FENNOLIN.DL.Lib;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;
using FENNOLIN.DL.Lib.SP;

namespace FENNOLIN.BL.Cfg
{
    public class EmailMapBL : BaseBL, IF.Cfg.IEmailMapBL
    {
        public EmailMapBL(Int64 userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr)
        {
        }

        /// <summary>
        /// Check for a match of email to user account.
        /// </summary>
        /// <param name="userName">The email user name.</param>
        /// <param name="emailAddr">The email domain.</param>
        /// <param name="domainID">The target domain ID.</param>
        /// <param name="isAllowSubDomainSearch">Flag indicate if allowed in subdomain search.</param>
        /// <returns>Return match user account ID; 0 if no match found.</returns>
        public Int64 Check(string userName, string emailAddr, Int64 domainID, Boolean isAllowSubDomainSearch)
        {
            // Starts at 0 so that a failed call and a procedure reporting no match both give the
            // caller 0.
            Int64 strRetVal = 0;

            // Exceptions are logged at Debug level and not rethrown, so callers cannot tell a
            // database failure from a missing mapping.
            try
            {
                /* Create data parameter collection */
                DataParameterCollection paramCol = new DataParameterCollection();
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_chk.pEmailUserName, userName, System.Data.DbType.String, 100));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_chk.pEmailAddr, emailAddr, System.Data.DbType.String, 255));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_chk.pDomainID, domainID, System.Data.DbType.Int64));
                // Whether subdomains are searched is left to the procedure, based on this flag.
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_chk.pIsAllowSubDomainSrch, isAllowSubDomainSearch, System.Data.DbType.Boolean));
                // The matched user ID comes back through this Int64 output.
                paramCol.Add(new OutputDataParameter(SP_fxsp_Domain_EmlMap_chk.pUserID, null, System.Data.DbType.Int64));
                /* end Create data parameter collection */

                /* Do database query */
                DbUtil.ExecuteSP(SP_fxsp_Domain_EmlMap_chk.SP_Name, paramCol, _ConnStr);
                // A database null here would make Convert.ToInt64 throw InvalidCastException,
                // which the catch also turns into a return of 0.
                strRetVal = Convert.ToInt64(paramCol[SP_fxsp_Domain_EmlMap_chk.pUserID].Value);
                /* end Do database query */
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ExtAuthentication, ErrorLevel.Debug);
            }

            return strRetVal;
        }
        /// <summary>
        /// Inserts a map from the object's fields; the new map ID comes back through pMapID and is
        /// written into obj, so the caller's object changes as well as receiving the returned
        /// value.
        /// </summary>
        public Int32 Create(EmailMap obj)
        {
            try
            {
                /* Create data parameter collection */
                DataParameterCollection paramCol = new DataParameterCollection();
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_cr.pIsActive, obj.IsActive, System.Data.DbType.Boolean));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_cr.pDomainID, obj.DomainID, System.Data.DbType.Int64));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_cr.pExtDomain, obj.ExtDomain, System.Data.DbType.String, 256));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_cr.pIsAllowSubDomainSrch, obj.IsAllowSubDomainSearch, System.Data.DbType.Boolean));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_cr.pIsAllowAnonymousUser, obj.IsAllowAnonymousUser, System.Data.DbType.Boolean));
                // AnonymousUserID is sent whatever IsAllowAnonymousUser holds.
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_cr.pAnonymousUserID, obj.AnonymousUserID, System.Data.DbType.Int64));
                paramCol.Add(new OutputDataParameter(SP_fxsp_Domain_EmlMap_cr.pMapID, null, System.Data.DbType.Int32));
                paramCol.Add(new OutputDataParameter(SP_fxsp_Domain_EmlMap_cr.pResultID, null, System.Data.DbType.Int32));
                /* end Create data parameter collection */

                /* Do database query */
                DbUtil.ExecuteSP(SP_fxsp_Domain_EmlMap_cr.SP_Name, paramCol, _ConnStr);
                // The result ID is read first, so the trail condition is already set if reading
                // the map ID then throws.
                _ResultID = Convert.ToInt32(paramCol[SP_fxsp_Domain_EmlMap_cr.pResultID].Value);
                // DBNull's text form is empty, so a null map ID skips the assignment and obj.MapID
                // keeps its value from entry; that value is what gets returned and logged.
                if (!string.IsNullOrWhiteSpace(paramCol[SP_fxsp_Domain_EmlMap_cr.pMapID].Value.ToString()))
                    obj.MapID = Convert.ToInt32(paramCol[SP_fxsp_Domain_EmlMap_cr.pMapID].Value);
                /* end Do database query */
            }
            catch (Exception ex)
            {
                // Logged as Fatal, a higher level than Update (Critical) and Delete (Error) use.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ExtAuthentication, ErrorLevel.Fatal);
                throw;
            }
            finally
            {
                // The trail records the map ID as text, e.g. 42 becomes "42".
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.MapID.ToString(), _IPAddr);
            }

            return obj.MapID;
        }
        /// <summary>
        /// Rewrites every field of the map identified by obj.MapID; unlike Create, the map ID is an
        /// input and only the result ID comes back.
        /// </summary>
        public void Update(EmailMap obj)
        {
            try
            {
                /* Create data parameter collection */
                DataParameterCollection paramCol = new DataParameterCollection();
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_upd.pMapID, obj.MapID, System.Data.DbType.Int32));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_upd.pIsActive, obj.IsActive, System.Data.DbType.Boolean));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_upd.pDomainID, obj.DomainID, System.Data.DbType.Int64));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_upd.pExtDomain, obj.ExtDomain, System.Data.DbType.String, 256));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_upd.pIsAllowSubDomainSrch, obj.IsAllowSubDomainSearch, System.Data.DbType.Boolean));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_upd.pIsAllowAnonymousUser, obj.IsAllowAnonymousUser, System.Data.DbType.Boolean));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_upd.pAnonymousUserID, obj.AnonymousUserID, System.Data.DbType.Int64));
                paramCol.Add(new OutputDataParameter(SP_fxsp_Domain_EmlMap_upd.pResultID, null, System.Data.DbType.Int32));
                /* end Create data parameter collection */

                /* Do database query */
                DbUtil.ExecuteSP(SP_fxsp_Domain_EmlMap_upd.SP_Name, paramCol, _ConnStr);
                // A positive result here is what lets the finally block write the trail.
                _ResultID = Convert.ToInt32(paramCol[SP_fxsp_Domain_EmlMap_upd.pResultID].Value);
                /* end Do database query */
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ExtAuthentication, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.MapID.ToString(), _IPAddr);
            }
        }
        /// <summary>
        /// Removes a map by ID; the trail records the ID from the argument because no object is
        /// loaded.
        /// </summary>
        public void Delete(Int32 mapID)
        {
            try
            {
                /* Create data parameter collection */
                DataParameterCollection paramCol = new DataParameterCollection();
                // Only the map ID is sent, so the procedure alone decides which row is removed.
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_EmlMap_rmv.pMapID, mapID, System.Data.DbType.Int32));
                paramCol.Add(new OutputDataParameter(SP_fxsp_Domain_EmlMap_rmv.pResultID, null, System.Data.DbType.Int32));
                /* end Create data parameter collection */

                /* Do database query */
                DbUtil.ExecuteSP(SP_fxsp_Domain_EmlMap_rmv.SP_Name, paramCol, _ConnStr);
                _ResultID = Convert.ToInt32(paramCol[SP_fxsp_Domain_EmlMap_rmv.pResultID].Value);
                /* end Do database query */
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ExtAuthentication, ErrorLevel.Error);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, mapID.ToString(), _IPAddr);
            }
        }
    }
}
