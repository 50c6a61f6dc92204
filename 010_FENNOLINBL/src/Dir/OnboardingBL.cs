/*
 * Writes and removes onboarding records through stored procedures. Each public method packs its
 * inputs into a parameter collection, runs the procedure with the connection string held by the
 * base class, and copies the procedure's output into the inherited _ResultID. Failures are logged
 * and rethrown unchanged, and a positive _ResultID then triggers an action-trail entry tied to the
 * current user and IP address.
 */
using System;
using FENNOLIN.Entity.Dir;
using FENNOLIN.DL.DC;
using FENNOLIN.Log;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.BL.IF.Dir;

namespace FENNOLIN.BL.Dir
{
    public class OnboardingBL : BaseBL, IOnboardingBL
    {
        /// <summary>
        /// Only forwards the caller's user ID, IP address and connection string to BaseBL, whose
        /// fields the methods below read.
        /// </summary>
        public OnboardingBL(long userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr)
        {

        }

        public void Create(Onboarding obj)
        {
            try
            {
                DataParameterCollection _params = new DataParameterCollection();

                _params.Add(new InputDataParameter(SP_fxsp_Onboarding_cr.pId, obj.Id, System.Data.DbType.String, 200));
                _params.Add(new InputDataParameter(SP_fxsp_Onboarding_cr.pName, obj.Name, System.Data.DbType.String, 200));
                _params.Add(new InputDataParameter(SP_fxsp_Onboarding_cr.pDomainID, obj.DomainID, System.Data.DbType.Int64));
                _params.Add(new InputDataParameter(SP_fxsp_Onboarding_cr.pDomainName, obj.DomainName, System.Data.DbType.String, 100));
                _params.Add(new InputDataParameter(SP_fxsp_Onboarding_cr.pTTL, obj.TTL, System.Data.DbType.Int32));
                _params.Add(new InputDataParameter(SP_fxsp_Onboarding_cr.pDateCreated, obj.DateCreated, System.Data.DbType.DateTime));
                _params.Add(new InputDataParameter(SP_fxsp_Onboarding_cr.pLink, obj.Link, System.Data.DbType.String, 1000));

                // The output parameter must be in the collection before execution so its value can
                // be read back afterwards.
                _params.Add(new OutputDataParameter(SP_fxsp_Onboarding_cr.pResultID));

                DbUtil.ExecuteSP(SP_fxsp_Onboarding_cr.SP_Name, _params, _ConnStr);

                // A null output value converts to 0, which skips the action trail below.
                _ResultID = Convert.ToInt32(_params[SP_fxsp_Onboarding_cr.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logged as Critical; the bare throw keeps the original stack trace for the
                // caller.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Onboarding, ErrorLevel.Critical);

                throw;
            }
            finally
            {

                // The finally block runs after success or failure, so the trail depends only on
                // whatever _ResultID holds at this point.
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, string.Empty, _IPAddr);
                }
            }
        }

        public void Delete(string onboardingID)
        {
            try
            {
                DataParameterCollection _params = new DataParameterCollection();

                _params.Add(new InputDataParameter(SP_fxsp_Onboarding_rmv.pId, onboardingID, System.Data.DbType.String, 200));

                _params.Add(new OutputDataParameter(SP_fxsp_Onboarding_rmv.pResultID));

                DbUtil.ExecuteSP(SP_fxsp_Onboarding_rmv.SP_Name, _params, _ConnStr);

                _ResultID = Convert.ToInt32(_params[SP_fxsp_Onboarding_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Deletion failures are logged at High rather than Critical level before
                // rethrowing.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Onboarding, ErrorLevel.High);

                throw;
            }
            finally
            {

                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, string.Empty, _IPAddr);
                }
            }
        }
    }
}
