using Autofac;
using FluentValidation;
using System;
using System.Web;
using System.Web.Mvc;

namespace FENNOLIN.SL.Providers
{
    public class GartevioValidatorFactory : ValidatorFactoryBase
    {
        private readonly IComponentContext _context;

        public GartevioValidatorFactory(IComponentContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns null when no validator is registered for the type, which the base treats as no
        /// validation.
        /// </summary>
        public override IValidator CreateInstance(Type validatorType)
        {
            object instance;
            // In a web request the validator is built in the request's scope (MVC's resolver gives it),
            // so that the services it takes for the request resolve; the factory is one for the site.
            var context = (HttpContext.Current == null ? null : DependencyResolver.Current.GetService<ILifetimeScope>()) ?? _context;
            if (context.TryResolve(validatorType, out instance))
            {
                return instance as IValidator;
            }
            return null;
        }
    }
}
