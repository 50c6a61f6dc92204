using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using MediatR;
using Module = Autofac.Module;

namespace WelsaRix.Internal.Api.Installers
{
	/// <summary>
	/// Autofac module that registers MediatR, its request and handler types, and everything in the
	/// FENNOLIN.SL assembly.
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

			// MediatR resolves handlers through an IServiceProvider: the Autofac scope itself, whose
			// GetService yields null for a type the container cannot resolve and every registration for IEnumerable<T>.
			builder.Register<System.IServiceProvider>(ctx => (System.IServiceProvider)ctx.Resolve<ILifetimeScope>()).InstancePerLifetimeScope();

			// Every type in this assembly is registered under all its interfaces, so an added
			// class there becomes resolvable with no other change.
			var assembly = typeof(FENNOLIN.SL.Extension.AppExtensions).Assembly;
			builder.RegisterAssemblyTypes(assembly)
			       .AsImplementedInterfaces();
		}
	}
}
