using FENNOLIN.MigrationTool.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// Command helpers the migration services call.
    /// </summary>
    public static class SqlExtensions
    {
        /// <summary>
        /// Adds a typed parameter; a size of 0 leaves the size to the provider, a null value is sent as NULL.
        /// </summary>
        public static SqlParameter CreateParameter(this SqlCommand command, string name, object value, SqlDbType type, ParameterDirection direction, int size)
        {
            var parameter = command.Parameters.Add(name, type);
            parameter.Direction = direction;
            if (size > 0)
                parameter.Size = size;
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        /// <summary>
        /// One batch that writes the source settings onto the domain's fxtb_Domains_Cfg rows: a row the
        /// target already has (fxsp_Domain_cr seeds them) is updated, a missing one inserted. The values
        /// go into the command's parameters.
        /// </summary>
        public static string CreateConfigSql(this IEnumerable<DomainConfig> configs, Domain domain, SqlCommand command)
        {
            var sql = new StringBuilder();
            command.CreateParameter("@xDomainID", domain.Id, SqlDbType.BigInt, ParameterDirection.Input, 0);
            int i = 0;
            foreach (var config in configs)
            {
                command.CreateParameter("@xConfigID" + i, config.Name, SqlDbType.NVarChar, ParameterDirection.Input, 0);
                command.CreateParameter("@xValue" + i, config.Value, SqlDbType.NVarChar, ParameterDirection.Input, 0);
                command.CreateParameter("@xIsSet" + i, config.IsSet ? 1 : 0, SqlDbType.TinyInt, ParameterDirection.Input, 0);
                command.CreateParameter("@xConfigCatgID" + i, config.ConfigCatgId, SqlDbType.Int, ParameterDirection.Input, 0);
                command.CreateParameter("@xIsDomainOverWrite" + i, config.IsDomainOverWrite, SqlDbType.Bit, ParameterDirection.Input, 0);
                sql.AppendLine($"UPDATE [dbo].[fxtb_Domains_Cfg] SET xValue = @xValue{i}, xIsSet = @xIsSet{i}, xConfigCatgID = @xConfigCatgID{i}, xIsDomainOverWrite = @xIsDomainOverWrite{i} WHERE xDomainID = @xDomainID AND xConfigID = @xConfigID{i};");
                sql.AppendLine($"IF @@ROWCOUNT = 0 INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID,xIsDomainOverWrite) VALUES (@xDomainID, @xConfigID{i}, @xIsSet{i}, @xValue{i}, @xConfigCatgID{i}, @xIsDomainOverWrite{i});");
                i++;
            }
            return sql.ToString();
        }
    }
}
