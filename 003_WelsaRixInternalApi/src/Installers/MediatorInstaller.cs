using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using FENNOLIN.SL.Admin.GlobalSettings;
using MediatR;
using Module = Autofac.Module;

namespace WelsaRix.Internal.Api.Installers
{
	/// <summary>
	/// Autofac module that registers MediatR, its request and handler types, and everything in the
	/// assembly that holds ServerSettings.
	/// </summary>
	public class MediatorInstaller : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			builder.RegisterAssemblyTypes(typeof(IMediator).Assembly).AsImplementedInterfaces();

			builder.RegisterAssemblyTypes(typeof(IRequest<>).Assembly)
			       .Where(type => type.IsClosedTypeOf(typeof(IRequest<>)))
			       .AsImplementedInterfaces();

			builder.RegisterAssemblyTypes(typeof(IRequestHandler<>).Assembly)
			       .Where(type => type.IsClosedTypeOf(typeof(IRequestHandler<>)))
			       .AsImplementedInterfaces();

			// MediatR resolves single handlers through this factory; a type the container cannot
			// resolve yields null instead of an exception.
			builder.Register<SingleInstanceFactory>(ctx =>
			{
				var context = ctx.Resolve<IComponentContext>();
				return t => (context.TryResolve(t, out var o) ? o : null);
			}).InstancePerLifetimeScope();

			// Resolving IEnumerable<T> returns every registration of T, or an empty sequence when
			// there is none.
			builder.Register<MultiInstanceFactory>(ctx =>
			{
				var context = ctx.Resolve<IComponentContext>();
				return t => (IEnumerable<object>)context.Resolve(
					typeof(IEnumerable<>).MakeGenericType(t));
			}).InstancePerLifetimeScope();

			// Every type in this assembly is registered under all its interfaces, so an added
			// class there becomes resolvable with no other change.
			var assembly = typeof(ServerSettings).Assembly;
			builder.RegisterAssemblyTypes(assembly)
			       .AsImplementedInterfaces();
		}
	}
}
