/*
 * Looks up a domain's SAML configuration by passing the domain name as the single string parameter
 * of a text query. DbUtil's queryable result is returned directly. Exceptions are neither caught
 * nor logged here and reach the caller.
 */
using FENNOLIN.BL.IF.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.Entity.Cfg;
using System.Data;
using System.Linq;

namespace FENNOLIN.BL.Data
{
    internal class SamlCfgRetrieval : ISamlCfgRetrieval
    {
        private readonly DbConnectionString _ConnStr;
        public SamlCfgRetrieval(DbConnectionString connStr)
        {
            _ConnStr = connStr;
        }
        public IQueryable<DomainSamlConfig> GetDomainSamlConfig(string domainFDQN)
        {
            DataParameterCollection parameter = new DataParameterCollection();
            // No size is given for this string parameter.
            parameter.Add(new InputDataParameter(Sql_Parameter.pParam, domainFDQN, DbType.String));

            return DbUtil.Queryable<DomainSamlConfig>(Sql_Domain_Cfg.Sql_Get_DomainSaml, parameter, CommandType.Text, _ConnStr);
        }
    }
}
