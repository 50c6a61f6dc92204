using Dapper;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// Base of the services that read TEntity rows with Dapper: collections from the source, single
    /// rows from the target.
    /// </summary>
    internal abstract class EntityQueryServiceBase<TEntity>
    {
        protected EntityQueryServiceBase(MigrationConnection connection)
        {
            Connection = connection;
        }

        protected MigrationConnection Connection { get; }

        protected Task<TOut> TargetFirstAsync<TOut>(string sql, object param)
        {
            return Connection.Target.QueryFirstOrDefaultAsync<TOut>(sql, param);
        }

        protected Task<IEnumerable<TOut>> SourceQueryAsync<TOut>(CommandDefinition command)
        {
            return Connection.Source.QueryAsync<TOut>(command);
        }
    }
}
