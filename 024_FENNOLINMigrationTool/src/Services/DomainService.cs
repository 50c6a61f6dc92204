/*
 * Reads domain rows from a SQL Server database, turns them into an in-memory parent/child tree,
 * and writes domains and their config rows to another database. RetrieveDomains and
 * RetrievePlainDomains both start from GetDomains, then either nest the rows through
 * ConstructTreeDomain or flatten them with path-style display names through
 * ConstructDropDownDomains. ConstructTreeView turns the nested result into WinForms TreeNodes,
 * with each node's Tag holding its Domain. FilterDomains compares two trees by name. DomainExist,
 * CreateDomain, UpdateDomain and CreateConfig run single commands on connections the caller has
 * already opened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services
{
    public class DomainService : IDomainService
    {
        #region IDomainServices Implementations

        /// <summary>
        /// Builds the tree from the rows whose Id is 0, which act as the roots. It also returns a
        /// name-to-id map of every row. ToDictionary throws ArgumentException if two rows share a
        /// Name.
        /// </summary>
        public IEnumerable<Domain> RetrieveDomains(SqlConnection connection, out IDictionary<string, long> nameIds)
        {
            IEnumerable<Domain> domains = GetDomains(connection);
            nameIds = domains.ToDictionary(x => x.Name, x => x.Id);
            return ConstructTreeDomain(domains.Where(x => x.Id == 0), domains);
        }

        /// <summary>
        /// Returns a flat list in depth-first order, parents first, built from the same roots as
        /// RetrieveDomains.
        /// </summary>
        public IEnumerable<Domain> RetrievePlainDomains(SqlConnection connection)
        {
            IEnumerable<Domain> retrieveDomains = GetDomains(connection);
            return ConstructDropDownDomains(retrieveDomains.Where(x => x.Id == 0), retrieveDomains);
        }

        /// <summary>
        /// Yields one TreeNode per top-level domain. The node Name holds the Id as text, so it can
        /// be found again by key. Children are attached recursively before the node is yielded.
        /// </summary>
        public IEnumerable<TreeNode> ConstructTreeView(IEnumerable<Domain> domains)
        {
            foreach (var domain in domains)
            {
                TreeNode node = new TreeNode()
                {
                    Name = domain.Id.ToString(),
                    Text = domain.Name
                };
                ConstructTreeNodeCollection(node.Nodes, domain.Children);
                node.Tag = domain;

                yield return node;
            }
        }

        /// <summary>
        /// Walks the source tree depth-first. It yields each item whose Name is not among the
        /// top-level items of target, checking descendants before their parent. Matching is by name
        /// only and ignores position in the tree.
        /// </summary>
        public IEnumerable<Domain> FilterDomains(IEnumerable<Domain> source, IEnumerable<Domain> target)
        {
            foreach (var item in source)
            {
                if (item.Children.Any())
                {
                    // Nested children missing from target by Name are returned as well.
                    foreach (var child in FilterDomains(item.Children, target))
                    {
                        yield return child;
                    }
                }

                if (!target.Any(x => x.Name == item.Name))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Looks up the id for a domain name and returns 0 when no row matches. If several rows
        /// match, the id from the last row read is kept. A null Name is sent as an empty string.
        /// </summary>
        public long DomainExist(SqlConnection connection, Domain domain)
        {
            long id = 0;
            using (SqlCommand command = new SqlCommand("SELECT xDomainID FROM fxtb_Domains WHERE xDomainName = @xDomainName", connection))
            {
                command.Parameters.AddWithValue("@xDomainName", domain.Name ?? string.Empty);
                using(SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The cast to long requires the column to come back as bigint; any other
                        // type throws InvalidCastException.
                        id = (long)reader["xDomainID"];
                    }
                }
            }

            return id;
        }

        public long CreateDomain(SqlConnection connection, Domain domain)
        {
            long lastDomainId = 0;
            using (SqlCommand command = new SqlCommand("fxsp_Domain_cr", connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CreateParameter("@xParentDomainID", domain.ParentId, SqlDbType.BigInt, ParameterDirection.Input, 0);
                command.CreateParameter("@xDomainName", domain.Name, SqlDbType.VarChar, ParameterDirection.Input, 100);
                command.CreateParameter("@xDomainDesc", domain.Description, SqlDbType.VarChar, ParameterDirection.Input, 100);
                command.CreateParameter("@xSyncObjectID", domain.SyncObjectId, SqlDbType.VarChar, ParameterDirection.Input, 255);
                // GetDomains fills DID with a Guid in "N" format, which is exactly 32 characters
                // and so fits this size.
                command.CreateParameter("@xDID", domain.DID, SqlDbType.VarChar, ParameterDirection.Input, 32);
                command.CreateParameter("@xDomainID", null, SqlDbType.BigInt, ParameterDirection.Output, 0);
                command.CreateParameter("@xResultID", null, SqlDbType.Int, ParameterDirection.Output, 0);

                command.ExecuteNonQuery();

                lastDomainId = (long)command.Parameters["@xDomainID"].Value;
            }

            return lastDomainId;
        }

        public long UpdateDomain(SqlConnection connection, Domain domain)
        {
            long lastDomainId = 0;
            using (SqlCommand command = new SqlCommand("fxsp_Domain_upd", connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CreateParameter("@xDomainID", domain.Id, SqlDbType.BigInt, ParameterDirection.Input, 0);
                command.CreateParameter("@xDomainName", domain.Name, SqlDbType.VarChar, ParameterDirection.Input, 100);
                command.CreateParameter("@xDomainDesc", domain.Description, SqlDbType.VarChar, ParameterDirection.Input, 100);
                command.CreateParameter("@xIsActive", domain.IsActive, SqlDbType.Bit, ParameterDirection.Input, 0);
                command.CreateParameter("@xResultID", null, SqlDbType.Int, ParameterDirection.Output, 0);

                command.ExecuteNonQuery();
                lastDomainId = (long)command.Parameters["@xDomainID"].Value;
            }

            return lastDomainId;
        }

        /// <summary>
        /// Copies the config rows stored under previousId in the source database into the target
        /// database for the given domain. All rows are read first and then written in one command
        /// built by CreateConfigSql. Nothing is sent when the source has no rows.
        /// </summary>
        public void CreateConfig(SqlConnection source, SqlConnection target, Domain domain, long previousId)
        {
            string query = string.Format("SELECT * FROM fxtb_Domains_Cfg WHERE xDomainID = {0}", previousId);
            List<DomainConfig> configs = new List<DomainConfig>();
            using (SqlCommand command = new SqlCommand(query, source))
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        configs.Add(new DomainConfig
                        {
                            Name = reader["xConfigID"].ToString(),
                            Value = reader["xValue"].ToString(),
                            IsSet = ((byte)reader["xIsSet"] == 1),
                            ConfigCatgId = (int)reader["xConfigCatgID"],
                            IsDomainOverWrite = (bool)reader["xIsDomainOverWrite"]
                        });
                    }
                }

                if (configs.Any())
                {
                    using (SqlCommand insertCommand = target.CreateCommand())
                    {

                        try
                        {
                            insertCommand.CommandText = configs.CreateConfigSql(domain, insertCommand);
                            // A single batch may insert many rows, so the timeout is raised to 600
                            // seconds.
                            insertCommand.CommandTimeout = 600;
                            insertCommand.ExecuteNonQuery();
                        }
                        catch
                        {
                            // Any insert failure is passed on to the caller.
                            throw;
                        }
                    }
                }
            }
        }

        #endregion

        #region Extensions
        /// <summary>
        /// Copies each parent into a new Domain and sets its Children to a lazy recursive query.
        /// Enumerating Children again re-runs the filter over data and creates new Domain objects
        /// each time.
        /// </summary>
        public IEnumerable<Domain> ConstructTreeDomain(IEnumerable<Domain> parents, IEnumerable<Domain> data)
        {
            foreach (var domain in parents)
            {
                Domain node = new Domain
                {
                    Name = domain.Name,
                    Id = domain.Id,
                    DID = domain.DID,
                    Description = domain.Description,
                    ParentId = domain.ParentId,
                    SyncObjectId = domain.SyncObjectId,
                    IsActive = domain.IsActive
                };
                // Excluding x.Id != domain.Id keeps a row that names itself as parent from
                // recursing forever. For example, a root with Id 0 and ParentId 0 is not listed as
                // its own child.
                node.Children = ConstructTreeDomain(data.Where(x => x.ParentId == domain.Id && x.Id != domain.Id), data);

                yield return node;
            }
        }

        /// <summary>
        /// Builds a flat list in which DisplayName is the ancestor path. For example, root "A" gets
        /// "A" and its child "B" receives prefix "/A", giving "/A/B". A grandchild "C" then gets
        /// "/A/B/C".
        /// </summary>
        private IEnumerable<Domain> ConstructDropDownDomains(IEnumerable<Domain> parents, IEnumerable<Domain> data, string prefix = "")
        {
            List<Domain> domains = new List<Domain>();
            foreach (var domain in parents)
            {
                Domain node = new Domain
                {
                    DisplayName = !string.IsNullOrEmpty(prefix) ? prefix + "/" + domain.Name : domain.Name,
                    Name = domain.Name,
                    Id = domain.Id,
                    DID = domain.DID,
                    Description = domain.Description,
                    ParentId = domain.ParentId,
                    SyncObjectId = domain.SyncObjectId,
                    IsActive = domain.IsActive
                };
                domains.Add(node);

                if (data.Where(x => x.ParentId == domain.Id && x.Id != domain.Id) != null)
                {
                    domains.AddRange(ConstructDropDownDomains(
                        data.Where(x => x.ParentId == domain.Id && x.Id != domain.Id), data, prefix + "/" + domain.Name));
                }
            }

            return domains;
        }

        /// <summary>
        /// Adds one TreeNode per domain to the given collection, recursing into Children when there
        /// are any. The same collection is returned so calls can be chained.
        /// </summary>
        private TreeNodeCollection ConstructTreeNodeCollection(TreeNodeCollection collection, IEnumerable<Domain> domains)
        {
            foreach (Domain domain in domains)
            {
                TreeNode node = new TreeNode
                {
                    Name = domain.Id.ToString(),
                    Text = domain.Name
                };

                if (domain.Children != null && domain.Children.Any())
                {
                    ConstructTreeNodeCollection(node.Nodes, domain.Children);
                }

                node.Tag = domain;
                collection.Add(node);
            }

            return collection;
        }

        /// <summary>
        /// Loads only the domains joined under parent 0 in the joints table, ordered by parent id
        /// and then by name. Each row gets a freshly generated DID, so the values differ on every
        /// call.
        /// </summary>
        public IEnumerable<Domain> GetDomains(SqlConnection connection)
        {
            string query = @"SELECT d.xDomainName AS 'xName'
							, dj.xJntChildDomainID AS 'xID'
							, d.xParentDomainID AS 'xParentID'
							, d.xIsActive, d.xSyncObjectID
							, d.xDomainDesc
							FROM fxtb_Domains_Joints AS dj WITH (NOLOCK) LEFT OUTER JOIN 
							fxtb_Domains AS d WITH (NOLOCK) ON dj.xJntChildDomainID = d.xDomainID 
							WHERE (dj.xJntParentDomainID = 0)
							ORDER BY d.xParentDomainID ASC, d.xDomainName ASC;";

            List<Domain> domains = new List<Domain>();
            using (SqlCommand command = new SqlCommand(query, connection))
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        domains.Add(new Domain
                        {
                            Name = reader["xName"].ToString(),
                            Id = (long)reader["xID"],
                            IsActive = (bool)reader["xIsActive"],
                            SyncObjectId = reader["xSyncObjectID"].ToString(),
                            Description = reader["xDomainDesc"].ToString(),
                            DID = System.Guid.NewGuid().ToString("N"),
                            ParentId = !string.IsNullOrEmpty(reader["xParentID"].ToString()) ? (long?)reader["xParentID"] : default(long?)
                        });
                    }
                }
            }

            return domains;
        }

        #endregion
    }
}
