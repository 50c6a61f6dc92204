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
        /// target already has (fxsp_Domain_cr seeds them) is updated, a missing one inserted.
        /// </summary>
        public static string CreateConfigSql(this IEnumerable<DomainConfig> configs, Domain domain)
        {
            var sql = new StringBuilder();
            foreach (var config in configs)
            {
                var id = Literal(config.Name);
                var value = Literal(config.Value);
                var isSet = config.IsSet ? 1 : 0;
                var overWrite = config.IsDomainOverWrite ? 1 : 0;
                sql.AppendLine($"UPDATE [dbo].[fxtb_Domains_Cfg] SET xValue = {value}, xIsSet = {isSet}, xConfigCatgID = {config.ConfigCatgId}, xIsDomainOverWrite = {overWrite} WHERE xDomainID = {domain.Id} AND xConfigID = {id};");
                sql.AppendLine($"IF @@ROWCOUNT = 0 INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID,xIsDomainOverWrite) VALUES ({domain.Id}, {id}, {isSet}, {value}, {config.ConfigCatgId}, {overWrite});");
            }
            return sql.ToString();
        }

        private static string Literal(string value)
        {
            return value == null ? "NULL" : "N'" + value.Replace("'", "''") + "'";
        }
    }
}
