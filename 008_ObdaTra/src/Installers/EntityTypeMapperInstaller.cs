/*
 * Runs when the module loads and registers nothing in the container. It finds every type in two
 * assemblies with a property carrying an attribute named like DbFieldAttribute. For each such type
 * it installs a constructed generic mapper in Dapper's process-wide type map, which then applies
 * to every Dapper query.
 */
namespace ObdaTra.Installers
{
    using Autofac;
    using System.Reflection;
    using System.Linq;
    using System;
    using FENNOLIN.DL.DC;
    using FENNOLIN.BL.Object;
    using FENNOLIN.SL.Extension;
    using FENNOLIN.Entity.Dir;

    public class EntityTypeMapperInstaller : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            var allTypes = Assembly.GetAssembly(typeof(User)).GetTypes()
                .Where(f => f.GetProperties().Any(p => p.GetCustomAttributes(true).Any(a => a.GetType().Name == typeof(DbFieldAttribute).Name)));

            var allTreeViewTypes = Assembly.GetAssembly(typeof(TreeViewData)).GetTypes()
                .Where(f => f.GetProperties().Any(p => p.GetCustomAttributes(true).Any(a => a.GetType().Name == typeof(DbFieldAttribute).Name)));

            var dbTypeMapper = typeof(WelsaRixDbTypeMapper<>);
            foreach (var type in allTypes.Merge(allTreeViewTypes))
            {
                var constructedMapper = dbTypeMapper.MakeGenericType(type);
                // SetTypeMap replaces any earlier map for the type, so if a type appears more than
                // once, the last mapper set for it wins.
                Dapper.SqlMapper.SetTypeMap(type, (Activator.CreateInstance(constructedMapper) as Dapper.SqlMapper.ITypeMap)
                );
            }
        }
    }
}
