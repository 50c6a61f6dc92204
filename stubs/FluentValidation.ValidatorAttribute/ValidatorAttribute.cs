// Stands in for FluentValidation.Attributes (package FluentValidation.ValidatorAttribute):
// [Validator(typeof(X))] names a model's validator, and AttributedValidatorFactory builds it.
using System;
using System.Reflection;

namespace FluentValidation.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Parameter)]
    public class ValidatorAttribute : Attribute
    {
        public ValidatorAttribute(Type validatorType) { ValidatorType = validatorType; }
        public Type ValidatorType { get; private set; }
    }

    /// <summary>Creates the validator named by the model type's [Validator] attribute; null when none.</summary>
    public class AttributedValidatorFactory : IValidatorFactory
    {
        private readonly Func<Type, IValidator> _instanceFactory;

        public AttributedValidatorFactory() : this(t => (IValidator)Activator.CreateInstance(t)) { }

        public AttributedValidatorFactory(Func<Type, IValidator> instanceFactory) { _instanceFactory = instanceFactory; }

        public IValidator<T> GetValidator<T>() { return (IValidator<T>)GetValidator(typeof(T)); }

        public IValidator GetValidator(Type type)
        {
            if (type == null) return null;
            var attribute = type.GetCustomAttribute<ValidatorAttribute>();
            if (attribute == null || attribute.ValidatorType == null) return null;
            return _instanceFactory(attribute.ValidatorType);
        }
    }
}
