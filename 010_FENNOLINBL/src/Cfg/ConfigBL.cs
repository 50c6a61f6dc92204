/*
 * Writes domain and user configuration settings to the database through stored procedures and one
 * query text, using the connection details handed to the base class at construction. Each method
 * builds a DataParameterCollection and makes one DbUtil call. On any exception it logs under the
 * Configuration group at Critical level and rethrows unchanged. The three bulk methods read a
 * result ID from an output parameter into the shared _ResultID field. When that ID is positive,
 * they write an action trail tagged with _UserID, _IPAddr and the domain ID as text.
 */
using WelsaRix.Web.Localization;
using System;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;
using FENNOLIN.DL.Lib.SP;

namespace FENNOLIN.BL.Cfg
{
    /// <summary>
    /// _ResultID belongs to the base class and is overwritten by each bulk method, so after a call
    /// it holds the value from whichever method last set it.
    /// </summary>
    public class ConfigBL : BaseBL, IF.Cfg.IConfigBL
    {
        /// <summary>
        /// Adds nothing of its own; every method below relies on the base-class members _ConnStr,
        /// _UserID and _IPAddr.
        /// </summary>
        public ConfigBL(Int64 userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr)
        {
        }

        /// <summary>
        /// Sends one domain-level setting (domain ID, setting ID, value and IsSet flag) to
        /// SP_fxsp_Domain_Cfg_upd; no output is read and no action trail is written, unlike
        /// ApplyToAll, which also takes a DomainConfig.
        /// </summary>
        public void UpdateDomain(DomainConfig obj)
        {
            try
            {
                /* Create data parameter collection */
                DataParameterCollection paramCol = new DataParameterCollection();
                // Parameter names come from the SP_fxsp_Domain_Cfg_upd constants, so they stay
                // matched to that procedure; ConfigID and ConfigValue go with sizes 100 and 4000,
                // the same sizes UpdateUser and ApplyToAll use.
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_Cfg_upd.pDomainID, obj.DomainID, System.Data.DbType.Int64));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_Cfg_upd.pConfigID, obj.ConfigID, System.Data.DbType.String, 100));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_Cfg_upd.pValue, obj.ConfigValue, System.Data.DbType.String, 4000));
                // IsSet is passed through as given; what a false flag means is decided by the
                // procedure, not here.
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_Cfg_upd.pIsSet, obj.IsSet, System.Data.DbType.Boolean));
                /* end Create data parameter collection */

                /* Do database query */
                DbUtil.ExecuteSP(SP_fxsp_Domain_Cfg_upd.SP_Name, paramCol, _ConnStr);
                /* end Do database query */
            }
            catch(Exception ex)
            {
                // Logging comes before the rethrow so the failure is recorded even if a caller
                // swallows it, and throw; keeps the original stack trace.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Critical);
                throw;
            }
        }

        /// <summary>
        /// Update SAML configuration data of domain.
        /// </summary>
        /// <param name="config"></param>
        public void UpdateDomainSaml(DomainSamlConfig config)
        {
            // This method runs query text rather than a named procedure, so each "@" name below
            // must match a placeholder in Sql_Domain_Cfg.Sql_Upsert_DomainSaml exactly, and no
            // string size is given for any of them.
            try
            {
                /* Do database query */
                /* Query string */
                string strQuery = Sql_Domain_Cfg.Sql_Upsert_DomainSaml;

                /* Create data parameter collection */
                DataParameterCollection paramCol = new DataParameterCollection();
                // All eleven values are taken straight from config with no checks in this method.
                paramCol.Add(new InputDataParameter("@xDomainID", config.xDomainID, System.Data.DbType.Int64));
                paramCol.Add(new InputDataParameter("@xDomainFQDN", config.xDomainFQDN, System.Data.DbType.String));
                paramCol.Add(new InputDataParameter("@SAMLIssuer", config.SAMLIssuer, System.Data.DbType.String));
                paramCol.Add(new InputDataParameter("@SAMLCertificateValidationMode", config.SAMLCertificateValidationMode, System.Data.DbType.String));
                paramCol.Add(new InputDataParameter("@SAMLRevocationMode", config.SAMLRevocationMode, System.Data.DbType.String));
                paramCol.Add(new InputDataParameter("@SAMLAllowedIssuer", config.SAMLAllowedIssuer, System.Data.DbType.String));
                paramCol.Add(new InputDataParameter("@SAMLSingleSignOnDestination", config.SAMLSingleSignOnDestination, System.Data.DbType.String));
                paramCol.Add(new InputDataParameter("@SAMLSingleLogoutDestination", config.SAMLSingleLogoutDestination, System.Data.DbType.String));
                paramCol.Add(new InputDataParameter("@SAMLSignatureValidationCertificates", config.SAMLSignatureValidationCertificates, System.Data.DbType.String));
                paramCol.Add(new InputDataParameter("@SAMLSigningCertificate", config.SAMLSigningCertificate, System.Data.DbType.String));
                // The signing certificate password is bound like any other string parameter and is
                // not altered here.
                paramCol.Add(new InputDataParameter("@SAMLSigningCertificatePassword", config.SAMLSigningCertificatePassword, System.Data.DbType.String));
                /* end Create data parameter collection */

                /* Do database query */
                DbUtil.ExecuteQueryOnly(strQuery, paramCol, _ConnStr);
                /* end Do database query */
            }
            catch (Exception ex)
            {
                // Same handling as UpdateDomain: Critical in the Configuration group, then
                // rethrown; SAML changes write no action trail.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Critical);
                throw;
            }
        }

        /// <summary>
        /// Per-user counterpart of UpdateDomain: the same setting ID, value and IsSet flag, keyed
        /// by user ID and sent to SP_fxsp_User_Cfg_upd, with no output and no action trail.
        /// </summary>
        public void UpdateUser(UserConfig obj)
        {
            try
            {
                /* Create data parameter collection */
                DataParameterCollection paramCol = new DataParameterCollection();
                paramCol.Add(new InputDataParameter(SP_fxsp_User_Cfg_upd.pUserID, obj.UserID, System.Data.DbType.Int64));
                paramCol.Add(new InputDataParameter(SP_fxsp_User_Cfg_upd.pConfigID, obj.ConfigID, System.Data.DbType.String, 100));
                paramCol.Add(new InputDataParameter(SP_fxsp_User_Cfg_upd.pValue, obj.ConfigValue, System.Data.DbType.String, 4000));
                paramCol.Add(new InputDataParameter(SP_fxsp_User_Cfg_upd.pIsSet, obj.IsSet, System.Data.DbType.Boolean));
                /* end Create data parameter collection */

                /* Do database query */
                DbUtil.ExecuteSP(SP_fxsp_User_Cfg_upd.SP_Name, paramCol, _ConnStr);
                /* end Do database query */
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Critical);
                throw;
            }
        }

        /// <summary>
        /// Pushes one setting for a domain through SP_fxsp_Domain_InclUser_Cfg_upd, passing
        /// inclSubDomain for the procedure to act on; unlike UpdateDomain, the IsSet flag is not
        /// sent and a result ID comes back.
        /// </summary>
        public void ApplyToAll(DomainConfig obj, Boolean inclSubDomain)
        {
            try
            {
                /* Create data parameter collection */
                DataParameterCollection paramCol = new DataParameterCollection();
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_InclUser_Cfg_upd.pDomainID, obj.DomainID, System.Data.DbType.Int64));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_InclUser_Cfg_upd.pConfigID, obj.ConfigID, System.Data.DbType.String, 100));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_InclUser_Cfg_upd.pValue, obj.ConfigValue, System.Data.DbType.String, 4000));
                paramCol.Add(new InputDataParameter(SP_fxsp_Domain_InclUser_Cfg_upd.pIncludeSubDomain, inclSubDomain, System.Data.DbType.Boolean));
                // The output starts with no value; the procedure fills it, and it is read back
                // only after ExecuteSP returns.
                paramCol.Add(new OutputDataParameter(SP_fxsp_Domain_InclUser_Cfg_upd.pResultID, null, System.Data.DbType.Int32));
                /* end Create data parameter collection */

                /* Do database query */
                DbUtil.ExecuteSP(SP_fxsp_Domain_InclUser_Cfg_upd.SP_Name, paramCol, _ConnStr);
                // Convert.ToInt32 unboxes the output into _ResultID; for example, a returned 0
                // leaves the trail unwritten, while 57 writes a trail entry with result ID 57.
                _ResultID = Convert.ToInt32(paramCol[SP_fxsp_Domain_InclUser_Cfg_upd.pResultID].Value);
                /* end Do database query */
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                // The finally block runs both on success and after the catch rethrows, so a trail
                // is written whenever _ResultID is positive at that moment; the domain ID is
                // recorded as text, e.g. 12 becomes "12".
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.DomainID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Passes formatFile as the value to SP_fxsp_Contact_Addresses_Domain_Fileformat_upd for
        /// one domain, using the same subdomain flag, result-ID and trail pattern as ApplyToAll,
        /// but with plain arguments instead of a DomainConfig.
        /// </summary>
        public void ApplyToAllContact(Int64 domainID, string formatFile, Boolean inclSubDomain)
        {
            try
            {
                /* Create data parameter collection */
                DataParameterCollection paramCol = new DataParameterCollection();
                paramCol.Add(new InputDataParameter(SP_fxsp_Contact_Addresses_Domain_Fileformat_upd.pDomainID, domainID, System.Data.DbType.Int64));
                paramCol.Add(new InputDataParameter(SP_fxsp_Contact_Addresses_Domain_Fileformat_upd.pValue, formatFile, System.Data.DbType.String, 4000));
                paramCol.Add(new InputDataParameter(SP_fxsp_Contact_Addresses_Domain_Fileformat_upd.pIncludeSubDomain, inclSubDomain, System.Data.DbType.Boolean));
                paramCol.Add(new OutputDataParameter(SP_fxsp_Contact_Addresses_Domain_Fileformat_upd.pResultID, null, System.Data.DbType.Int32));
                /* end Create data parameter collection */

                /* Do database query */
                DbUtil.ExecuteSP(SP_fxsp_Contact_Addresses_Domain_Fileformat_upd.SP_Name, paramCol, _ConnStr);
                // A positive result here is what lets the finally block below write the trail.
                _ResultID = Convert.ToInt32(paramCol[SP_fxsp_Contact_Addresses_Domain_Fileformat_upd.pResultID].Value);
                /* end Do database query */
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, domainID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Sends the two-factor flag and provider text for a domain to
        /// SP_fxsp_idusers_upd_twofactorenabled, using the same subdomain flag, result-ID and trail
        /// pattern; the provider string is sent even when enable2FA is false.
        /// </summary>
        public void ApplyToAllUser_Enable2FA(Int64 domainID, Boolean enable2FA, string enable2FAProvider, Boolean inclSubDomain)
        {
            try
            {
                /* Create data parameter collection */
                DataParameterCollection paramCol = new DataParameterCollection();
                paramCol.Add(new InputDataParameter(SP_fxsp_idusers_upd_twofactorenabled.pDomainID, domainID, System.Data.DbType.Int64));
                paramCol.Add(new InputDataParameter(SP_fxsp_idusers_upd_twofactorenabled.pTwoFactorEnabled, enable2FA, System.Data.DbType.Boolean, 4000));
                paramCol.Add(new InputDataParameter(SP_fxsp_idusers_upd_twofactorenabled.pTwoFactorProvider, enable2FAProvider, System.Data.DbType.String, 4000));
                paramCol.Add(new InputDataParameter(SP_fxsp_idusers_upd_twofactorenabled.pIncludeSubDomain, inclSubDomain, System.Data.DbType.Boolean));
                paramCol.Add(new OutputDataParameter(SP_fxsp_idusers_upd_twofactorenabled.pResultID, null, System.Data.DbType.Int32));
                /* end Create data parameter collection */

                /* Do database query */
                DbUtil.ExecuteSP(SP_fxsp_idusers_upd_twofactorenabled.SP_Name, paramCol, _ConnStr);
                _ResultID = Convert.ToInt32(paramCol[SP_fxsp_idusers_upd_twofactorenabled.pResultID].Value);
                /* end Do database query */
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                // The trail target is the domain ID only, so it records the domain the change was
                // applied from, not any individual user.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, domainID.ToString(), _IPAddr);
            }
        }
    }
}
