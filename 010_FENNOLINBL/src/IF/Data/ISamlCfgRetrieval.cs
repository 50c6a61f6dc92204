using FENNOLIN.Entity.Cfg;
using System.Linq;

namespace FENNOLIN.BL.IF.Data
{
    public interface ISamlCfgRetrieval
    {
        /// <summary>
        /// Lookup is by the domain's name string, not its numeric ID.
        /// </summary>
        IQueryable<DomainSamlConfig> GetDomainSamlConfig(string domainFDQN);
    }
}
