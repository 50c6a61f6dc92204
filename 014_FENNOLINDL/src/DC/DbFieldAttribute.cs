using System;
using System.Data;

namespace FENNOLIN.DL.DC
{
    /// <summary>
    /// Names the column that a property is read from when DbUtil and the Dapper type map turn a
    /// row into an entity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class DbFieldAttribute : Attribute
    {
        public DbFieldAttribute(string fieldName)
        {
            FieldName = fieldName;
        }

        public DbFieldAttribute(string fieldName, SqlDbType dbType) : this(fieldName)
        {
            DbType = dbType;
        }

        public string FieldName { get; private set; }

        public SqlDbType? DbType { get; private set; }
    }
}
