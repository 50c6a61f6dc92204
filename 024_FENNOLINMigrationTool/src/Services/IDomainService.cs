using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using Dapper;
using FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// Reads, compares and writes domains between two databases; every method expects connections
    /// that are already open. DomainExist returns a long rather than a bool, so callers read the
    /// result as an Id. CreateConfig takes both a source and a target connection because it copies
    /// the domain's settings rows across, keyed by the domain's previous Id. FilterDomains keeps
    /// only the source domains not already present in the target, so running it again does not
    /// duplicate domains. CreateDomain and UpdateDomain both return the Id used in the
    /// 'docrightmachine' table.
    /// </summary>
    public interface IDomainService
    {
        /// <summary>
        /// Retrieves all the domains.
        /// </summary>
        /// <param name="connection">An open Sql connection.</param>
        /// <param name="nameIds">A dictionary of domain names to their Ids.</param>
        /// <returns>An IEnumerable of domains.</returns>
        IEnumerable<Domain> RetrieveDomains(SqlConnection connection, out IDictionary<string, long> nameIds);

        /// <summary>
        /// Retrieves all the domains.
        /// </summary>
        /// <param name="connection">An open Sql connection.</param>
        /// <returns>An IEnumerable of domains.</returns>
        IEnumerable<Domain> RetrievePlainDomains(SqlConnection connection);

        /// <summary>
        /// Checks whether a domain exists.
        /// </summary>
        /// <param name="connection">An open Sql connection.</param>
        /// <param name="domain">Domain to check.</param>
        long DomainExist(SqlConnection connection, Domain domain);
        
        /// <summary>
        /// Constructs a the treeviews tiered domains.
        /// </summary>
        /// <param name="domains">List of domains to construct the tree from</param>
        IEnumerable<TreeNode> ConstructTreeView(IEnumerable<Domain> domains);

        /// <summary>
        /// Creates the domain 'setting' rows  in the database. 
        /// These are the domains 'adminclientaccounttypemap'
        /// </summary>
        /// <param name="domain">Domain that has just been inserted into the database.</param>
        /// <param name="previousId">Previous</param>
        void CreateConfig(SqlConnection source, SqlConnection target, Domain domain, long previousId);

        /// <summary>
        /// Removes source domains that exist already in the target
        /// </summary>
        IEnumerable<Domain> FilterDomains(IEnumerable<Domain> source, IEnumerable<Domain> target);

        /// <summary>
        /// Creates a user domain.
        /// </summary>
        /// <param name="connection">An open Sql connection.</param>
        /// <param name="domain">Domain to create.</param>
        /// <returns>The 'DomainId' that is used in the 'docrightmachine' table.</returns>
        long CreateDomain(SqlConnection connection, Domain domain);

        /// <summary>
        /// Updates a user's domain.
        /// </summary>
        /// <param name="connection">An open Sql connection.</param>
        /// <param name="domain">Domain to update.</param>
        /// <returns>The 'DomainId' that is used in the 'docrightmachine' table.</returns>
        long UpdateDomain(SqlConnection connection, Domain domain);

        /// <summary>
        /// Retrieves all the domains.
        /// </summary>
        /// <param name="connection">An open Sql connection.</param>
        /// <returns>An IEnumerable of domains.</returns>
        IEnumerable<Domain> GetDomains(SqlConnection connection);
    }
}
