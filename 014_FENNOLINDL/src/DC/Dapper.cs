/*
 * Combines several Dapper type maps into one. WelsaRixTypeMapper asks its wrapped maps in order
 * and returns the first non-null answer; a map that throws NotImplementedException counts as
 * having no answer. WelsaRixDbTypeMapper<T> builds that chain for T. First it tries a custom
 * property map that matches columns to properties through DbFieldAttribute. Dapper's
 * DefaultTypeMap follows as the fallback.
 */
namespace FENNOLIN.DL.DC
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using Dapper;

    public class WelsaRixTypeMapper : SqlMapper.ITypeMap
    {
        /// <summary>
        /// The order of this sequence sets priority, because each lookup stops at the first map
        /// that gives a non-null result.
        /// </summary>
        private readonly IEnumerable<SqlMapper.ITypeMap> _mappers;
        public WelsaRixTypeMapper(IEnumerable<SqlMapper.ITypeMap> mappers) { _mappers = mappers; }

        /// <summary>
        /// Yields null when every map returns null or throws NotImplementedException; any other
        /// exception escapes to the caller.
        /// </summary>
        public ConstructorInfo FindConstructor(string[] names, System.Type[] types) {
            foreach (SqlMapper.ITypeMap tm in _mappers) {
                try {
                    ConstructorInfo result = tm.FindConstructor(names, types);
                    if (result != null)
                        return result;
                }
                catch (System.NotImplementedException) { }
            }
            return null;
        }

        public ConstructorInfo FindExplicitConstructor() {
            foreach (SqlMapper.ITypeMap tm in _mappers) {
                try {
                    ConstructorInfo result = tm.FindExplicitConstructor();
                    if (result != null)
                        return result;
                }
                catch (System.NotImplementedException) { }
            }
            return null;
        }

        public SqlMapper.IMemberMap GetConstructorParameter(ConstructorInfo constructor, string columnName) {
            foreach (SqlMapper.ITypeMap tm in _mappers) {
                try {
                    SqlMapper.IMemberMap result = tm.GetConstructorParameter(constructor, columnName);
                    if (result != null)
                        return result;
                }
                catch (System.NotImplementedException) { }
            }
            return null;
        }

        /// <summary>
        /// Dapper calls this once per result column; returning null leaves that column unmapped.
        /// </summary>
        public SqlMapper.IMemberMap GetMember(string columnName) {
            foreach (SqlMapper.ITypeMap tm in _mappers) {
                try {
                    SqlMapper.IMemberMap result = tm.GetMember(columnName);
                    if (result != null)
                        return result;
                }
                catch (System.NotImplementedException) { }
            }
            return null;
        }

    }

    public class WelsaRixDbTypeMapper<T> : WelsaRixTypeMapper
    {
        /// <summary>
        /// The attribute-based map comes first, so a DbFieldAttribute name wins over a property
        /// whose own name matches the column.
        /// </summary>
        public WelsaRixDbTypeMapper() : base(new SqlMapper.ITypeMap[] {
            new CustomPropertyTypeMap(typeof(T), SelectProperty),
            new DefaultTypeMap(typeof(T))
        }) { }

        /// <summary>
        /// Matching is case-insensitive and looks at public and non-public instance properties. For
        /// example, column "cust_name" matches a property tagged with field name "CUST_NAME". When
        /// several properties match, the first one reflection returns is used.
        /// </summary>
        private static PropertyInfo SelectProperty(System.Type type, string columnName) {
            var prop = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.Where(p => p.GetCustomAttributes(typeof(DbFieldAttribute), false).Any(attr => ((DbFieldAttribute)attr).FieldName.ToLower() == columnName.ToLower())).FirstOrDefault();
            if (prop == null) {
                // Fallback: a public property whose name equals the column exactly, case included.
                // If none exists this returns null and the composite mapper moves on to
                // DefaultTypeMap.
                prop = type.GetProperty(columnName);
            }
            return prop;
        }
    }
}
