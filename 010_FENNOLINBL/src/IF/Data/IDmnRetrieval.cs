/*
 * Declares read-only queries on domains: lookups by ID or name, child domains, summaries and
 * per-group setting lists returned as DomainConfig lists.
 */
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using System.Collections.Generic;

namespace FENNOLIN.BL.IF.Data {
    public interface IDmnRetrieval {
        Domain GetDomainByID(long domainID);
        List<Domain> GetChildDomainList(long parentDomainID);
        List<Domain> GetChildDomainListByUser(long userID);
        List<Domain> GetAllDomain();
        long GetDomainIDByName(string domainName);
        DomainSummary GetDomainSummary(long domainID);
        DomainSummaryInclChild GetDomainSummaryInclChild(long domainID);
        string GetDomainNameByID(long domainID);
        /// <summary>
        /// These seven getters share their names with the seven DomainConfigType members:
        /// ServerSetting, DomainSetting, DomainPermission, FaxSetting, UserPermission, SMTPRelay
        /// (as GetSmtpRelay) and DomainCustomRule.
        /// </summary>
        List<DomainConfig> GetServerSetting(long domainID);
        List<DomainConfig> GetDomainSetting(long domainID);
        List<DomainConfig> GetDomainPermission(long domainID);
        List<DomainConfig> GetFaxSetting(long domainID);
        List<DomainConfig> GetUserPermission(long domainID);
        List<DomainConfig> GetSmtpRelay(long domainID);
        List<DomainConfig> GetDomainCustomRule(long domainID);
        List<DomainConfig> GetDomainSaml(long domainID);
        /// <summary>
        /// Takes a domain ID and returns a DomainConfig list, the same shape as GetDomainSaml.
        /// </summary>
        List<DomainConfig> DeleteDomainSaml(long domainID);
        List<DomainConfig> GetAllDomainSamlConfig(long domainID);
        List<SamlSummaryItem> GetSamlSummaryList();
    }
}
