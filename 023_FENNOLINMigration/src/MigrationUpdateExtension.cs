/*
 * Helpers for migration code: one chains two sequences lazily, and the other loads the full text
 * of embedded .sql resources picked by a migration name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

namespace FENNOLIN.Migration
{
    public static class MigrationUpdateExtension
    {
        /// <summary>
        /// Nothing is read until the result is enumerated, and all of source1 is yielded before any
        /// of source2, with duplicates kept.
        /// </summary>
        public static IEnumerable<T> Merge<T>(this IEnumerable<T> source1, IEnumerable<T> source2)
        {
            foreach (T item in source1)
            {
                yield return item;
            }
            foreach (T item in source2)
            {
                yield return item;
            }
        }

        public static List<string> GetSqlScripts(this string migrationName)
        {
            var sqlScriptsList = new List<string>();
            var thisAssembly = Assembly.GetExecutingAssembly();
            // The match is a case-sensitive substring test, so Init also picks up Init2 scripts.
            // Ordinal sorting puts 10_x.sql before 2_y.sql, and no match gives an empty list.
            foreach (string sqlResourceName in thisAssembly.GetManifestResourceNames().Where(str => str.EndsWith(".sql") && str.Contains(migrationName)).OrderBy(str => str, StringComparer.Ordinal))
            {
                Console.WriteLine(sqlResourceName);
                using (Stream stream = thisAssembly.GetManifestResourceStream(sqlResourceName))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        var sqlScript = reader.ReadToEnd();
                        sqlScriptsList.Add(sqlScript);
                    }
                }
            }
            return sqlScriptsList;
        }
    }
}
