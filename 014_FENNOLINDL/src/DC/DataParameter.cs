/*
 * Wraps command parameters in a provider-neutral form that DbProvider copies onto an ADO.NET
 * command or a Dapper parameter bag. After the command runs, DbProvider reads the non-input ones
 * back into the same objects. The three subclasses differ only in the direction they fix. Name,
 * type, size and direction are set once in the base constructor, while Value stays writable so
 * results can be stored in place. DataParameterCollection keeps insertion order, which is the
 * order the parameters are pushed, and adds a case-insensitive lookup by name.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FENNOLIN.DL.IF;

namespace FENNOLIN.DL.DC
{
    /// <summary>
    /// One named parameter of a command: its direction, database type, size and value. Output and
    /// return-value parameters get their Value back after the command runs.
    /// </summary>
    public abstract class DataParameter : IDbParameter
    {
        protected DataParameter(string name, object value, DbType dbType, int size, ParameterDirection direction)
        {
            Name = name;
            Value = value;
            DBType = dbType;
            Size = size;
            Direction = direction;
        }

        public ParameterDirection Direction { get; private set; }
        public string Name { get; private set; }
        public int Size { get; private set; }
        public DbType DBType { get; private set; }
        /// <summary>
        /// Writable so PopParameters can overwrite it with the command's output or return value; a
        /// null here reaches a plain IDbCommand as DBNull.
        /// </summary>
        public object Value { get; set; }
    }

    public class InputDataParameter : DataParameter
    {
        /// <summary>
        /// Without a type the parameter is DbType.Object, and a size of 0 means no size is set on
        /// the command.
        /// </summary>
        public InputDataParameter(string name, object value) : this(name, value, DbType.Object) { }
        public InputDataParameter(string name, object value, DbType dbType) : this(name, value, dbType, 0) { }
        public InputDataParameter(string name, object value, DbType dbType, int size) : base(name, value, dbType, size, ParameterDirection.Input) { }
    }

    public class OutputDataParameter : DataParameter
    {
        /// <summary>
        /// The name-only form is an Int32 output whose Value starts as null.
        /// </summary>
        public OutputDataParameter(string name) : this(name, null, DbType.Int32) { }
        public OutputDataParameter(string name, object value, DbType dbType) : this(name, value, dbType, 0) { }
        public OutputDataParameter(string name, object value, DbType dbType, int size) : base(name, value, dbType, size, ParameterDirection.Output) { }
    }

    public class ReturnValueDataParameter : DataParameter
    {
        public ReturnValueDataParameter(string name, object value, DbType dbType) : this(name, value, dbType, 0) { }
        public ReturnValueDataParameter(string name, object value, DbType dbType, int size) : base(name, value, dbType, size, ParameterDirection.ReturnValue) { }
    }

    /// <summary>
    /// The parameters of one command, in order, also found by name (ignoring case).
    /// </summary>
    public class DataParameterCollection : List<DataParameter>
    {
        public DataParameterCollection() { }

        public DataParameterCollection(IEnumerable<DataParameter> items) : base(items) { }

        public DataParameter this[string name]
        {
            // Returns the first match, so with names that differ only in case the earlier one
            // wins; an unknown name gives null rather than an exception.
            get { return this.FirstOrDefault(p => string.Equals(p.Name, name, System.StringComparison.OrdinalIgnoreCase)); }
        }
    }
}
