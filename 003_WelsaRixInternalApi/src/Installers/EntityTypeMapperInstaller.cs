/*
 * When Autofac loads this module, it sets a WelsaRixDbTypeMapper as Dapper's type map for each
 * entity or business-object type that has a property with a DbFieldAttribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using FENNOLIN.DL.DC;
using FENNOLIN.SL.Extension;
using DL = FENNOLIN.DL.DC;

namespace WelsaRix.Internal.Api.Installers
{
    public class EntityTypeMapperInstaller : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Attributes match by type name only, so any attribute class named DbFieldAttribute
            // counts, whatever its namespace.
            List<Type> entityCollection = Assembly.GetAssembly(typeof(FENNOLIN.Entity.Dir.User)).GetTypes()
                .Where(f => f.GetProperties().Any(p => p.GetCustomAttributes(true).Any(a => a.GetType().Name == typeof(DbFieldAttribute).Name)))
                .ToList();

            IEnumerable<Type> bizCollection = Assembly.GetAssembly(typeof(FENNOLIN.BL.Object.TreeViewData)).GetTypes()
                .Where(f => f.GetProperties().Any(p => p.GetCustomAttributes(true).Any(a => a.GetType().Name == typeof(DbFieldAttribute).Name)));

            Type welsaRixDBtypeMap = typeof(WelsaRixDbTypeMapper<>);

            List<Type> types = entityCollection.Merge(bizCollection)
                .ToList();

            foreach (Type type in types)
            {
                // Builds a closed generic for the current type, so User gives
                // WelsaRixDbTypeMapper<User>, and sets that instance as Dapper's process-wide map
                // for the type.
                Type typeMapType = welsaRixDBtypeMap.MakeGenericType(new Type[] { type });
                Dapper.SqlMapper.SetTypeMap(type, Activator.CreateInstance(typeMapType) as Dapper.SqlMapper.ITypeMap);
            }
        }
    }
}
