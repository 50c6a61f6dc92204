using System;

namespace ObdaTra.Attributes
{
    /// <summary>
    /// Marks an action whose posts ValidateHeaderPostAntiforgeryTokenAttribute lets through unchecked
    /// (callers from outside the site, e.g. the SAML identity provider).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class ExcludeAntiForgeryTokenAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a GET action whose anti-forgery token ValidateHeaderPostAntiforgeryTokenAttribute checks
    /// as it does for posts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AllowGetValidateAntiforgeryTokenAttribute : Attribute
    {
    }
}
