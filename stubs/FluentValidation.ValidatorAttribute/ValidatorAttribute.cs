// Stands in for FluentValidation.Attributes (package FluentValidation.ValidatorAttribute):
// [Validator(typeof(X))] names a model's validator. 008 only names its namespace.
using System;

namespace FluentValidation.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Parameter)]
    public class ValidatorAttribute : Attribute
    {
        public ValidatorAttribute(Type validatorType) { ValidatorType = validatorType; }
        public Type ValidatorType { get; private set; }
    }
}
