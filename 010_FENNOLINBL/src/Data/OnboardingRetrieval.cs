/*
 * Reads onboarding records from the database through DbUtil, using the connection string given to
 * the constructor for both the query and error logging. The domain lookup returns a queryable set
 * of rows, and the ID lookup returns one object. Each method binds its argument as a single
 * parameter named by Sql_Parameter.pParam. Any exception is logged as a high-level database error
 * and then rethrown.
 */
using FENNOLIN.BL.IF.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;
using System;
using System.Data;
using System.Linq;

namespace FENNOLIN.BL.Data
{
    using Log = FENNOLIN.Log;
    public class OnboardingRetrieval : IOnboardingRetrieval
    {
        private readonly DbConnectionString _ConnStr;

        public OnboardingRetrieval(DbConnectionString connStr)
        {
            _ConnStr = connStr;
        }
        public IQueryable<Entity.Dir.Onboarding> GetOnboardingDtByDomain(Int64 domainID)
        {
            IQueryable<Entity.Dir.Onboarding> Onboarding;
            try
            {
                DataParameterCollection parameters = new DataParameterCollection();
                parameters.Add(new InputDataParameter(
                    Sql_Parameter.pParam, domainID, DbType.Int64));

                Onboarding = DbUtil.Queryable<Entity.Dir.Onboarding>(
                    Sql_Onboarding.Sql_Get_OnboardingList_ByDomain,
                    parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, Log.ErrorGroup.APP_DB_ERROR, Log.ErrorLevel.LVL_HIGH);
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers see the real database failure after it has been logged.
                throw;
            }
            return Onboarding;
        }

        public Entity.Dir.Onboarding GetOnboardingByID(string onboardingID)
        {
            // Whatever RetrieveObject yields is returned as is, so the caller gets its result for
            // an ID that matches no row.
            Entity.Dir.Onboarding Onboarding = null;
            try
            {
                DataParameterCollection parameters = new DataParameterCollection();
                // The ID is bound as a string parameter with a size of 200.
                parameters.Add(new InputDataParameter(
                    Sql_Parameter.pParam, onboardingID, DbType.String, 200));

                Onboarding = DbUtil.RetrieveObject<Entity.Dir.Onboarding>(
                    Sql_Onboarding.Sql_Get_Onboarding_ByID,
                    parameters, _ConnStr);
            }
            catch (Exception e)
            {
                LoggerManager.LogError(_ConnStr, e, Log.ErrorGroup.APP_DB_ERROR, Log.ErrorLevel.LVL_HIGH);
                throw;
            }
            return Onboarding;
        }
    }
}
