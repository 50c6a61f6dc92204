/*
 * Dapper type maps that let query columns bind to properties marked with DbFieldAttribute.
 * WelsaRixTypeMapper asks each inner ITypeMap in order and returns the first non-null answer. A
 * mapper that throws NotImplementedException is treated as having no answer.
 * WelsaRixDbTypeMapper<T> uses this to try the attribute lookup first and then falls back to
 * Dapper's DefaultTypeMap for T.
 */
using Dapper;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FENNOLIN.MigrationTool.Services
{
    public class WelsaRixDbTypeMapper<T> : WelsaRixTypeMapper
    {
        /// <summary>
        /// The order in this array sets the priority. The custom attribute map is asked first, and
        /// DefaultTypeMap is asked only when it returns null.
        /// </summary>
        public WelsaRixDbTypeMapper() : base(new SqlMapper.ITypeMap[]
        {
            new CustomPropertyTypeMap(typeof(T), SelectProperty),
                new DefaultTypeMap(typeof(T))
        })
        {
        }

        /// <summary>
        /// Matches columnName against each DbFieldAttribute.FieldName, ignoring case and including
        /// non-public instance properties. If nothing matches, it falls back to a public property
        /// whose name matches exactly, case included. It returns null when neither exists.
        /// </summary>
        private static PropertyInfo SelectProperty(System.Type type, string columnName)
        {
            var prop = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(p => p.GetCustomAttributes(typeof(DbFieldAttribute), false).Any(attr => ((DbFieldAttribute)attr).FieldName.ToLower() == columnName.ToLower())).FirstOrDefault();

            if (prop == null)
            {
                prop = type.GetProperty(columnName);
            }

            return prop;
        }
    };

    public class WelsaRixTypeMapper : SqlMapper.ITypeMap
    {
        private readonly IEnumerable<SqlMapper.ITypeMap> _mappers;
        public WelsaRixTypeMapper(IEnumerable<SqlMapper.ITypeMap> mappers)
        {
            _mappers = mappers;
        }

        /// <summary>
        /// Each of these four members uses the same pattern: mappers are tried in list order,
        /// NotImplementedException is swallowed, and null means no mapper could answer.
        /// </summary>
        public ConstructorInfo FindConstructor(string[] names, System.Type[] types)
        {
            foreach (var mapper in _mappers)
            {
                try
                {
                    ConstructorInfo result = mapper.FindConstructor(names, types);
                    if (result != null)
                    {
                        return result;
                    }
                }
                catch (System.NotImplementedException)
                {
                }
            }
            return null;
        }

        public ConstructorInfo FindExplicitConstructor()
        {
            foreach (var mapper in _mappers)
            {
                try
                {
                    ConstructorInfo result = mapper.FindExplicitConstructor();
                    if (result != null)
                    {
                        return result;
                    }
                }
                catch (System.NotImplementedException)
                {
                }
            }
            return null;
        }

        public SqlMapper.IMemberMap GetConstructorParameter(ConstructorInfo constructor, string columnName)
        {
            foreach (var mapper in _mappers)
            {
                try
                {
                    SqlMapper.IMemberMap result = mapper.GetConstructorParameter(constructor, columnName);
                    if (result != null)
                    {
                        return result;
                    }
                }
                catch (System.NotImplementedException)
                {
                }
            }

            return null;
        }

        public SqlMapper.IMemberMap GetMember(string columnName)
        {
            foreach (var mapper in _mappers)
            {
                try
                {
                    SqlMapper.IMemberMap result = mapper.GetMember(columnName);
                    if (result != null)
                    {
                        return result;
                    }
                }
                catch (System.NotImplementedException)
                {
                }
            }
            return null;
        }
    }
}
