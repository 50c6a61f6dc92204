using System;
using System.Reflection;

namespace FluentValidation
{
    /// <summary>
    /// A rule's message taken from a resource class (e.g. Global.ErrorMessage, "RequiredField"),
    /// read when the rule fails so that it follows the request's culture.
    /// </summary>
    public static class LocalizedMessageExtensions
    {
        public static IRuleBuilderOptions<T, TProperty> WithLocalizedMessage<T, TProperty>(this IRuleBuilderOptions<T, TProperty> rule, Type resourceType, string resourceName)
        {
            PropertyInfo property = resourceType.GetProperty(resourceName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            return rule.WithMessage(x => Convert.ToString(property.GetValue(null)));
        }
    }
}
