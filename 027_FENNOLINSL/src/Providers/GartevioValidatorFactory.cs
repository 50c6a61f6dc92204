using Autofac;
using FluentValidation;
using System;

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
            if (_context.TryResolve(validatorType, out instance))
            {
                return instance as IValidator;
            }
            return null;
        }
    }
}
