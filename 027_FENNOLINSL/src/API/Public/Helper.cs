/*
 * Converts request text into enum values for the public API handlers. Each enum has a Get/Validate
 * pair. Both parse case-insensitively and then confirm the result with Enum.IsDefined, so a number
 * that names no member is rejected just like unparseable text. Role and TemplateEmail first go
 * through ParseAttribute, which scans the enum's fields by reflection for an [EnumMember] value, a
 * [Description] text or a member name. When ParseAttribute yields null, they fall back to
 * Enum.TryParse. ParseAttribute relies on GetDefault and the two IsDefined overloads to decide
 * what a failed match returns.
 */
using WelsaRix.Web.Localization.Global;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.SDK;
using FENNOLIN.BP;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.Entity.Types;
using FENNOLIN;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using Autofac;

namespace FENNOLIN.SL.API.Public
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using Visibility = FENNOLIN.Entity.Sdk.Visibility;
    using Role = FENNOLIN.Entity.Types.Role;

    /// <summary>
    /// Parses request text into enums; Get methods return null on bad input, Validate methods throw
    /// a GARTEVIOException with the matching code.
    /// </summary>
    public static class Helper
    {
        public static AddressType? GetAddressType(this string addrType)
        {
            // Enum.TryParse also accepts numeric text and comma lists, so "99" succeeds with a
            // value no member defines; the IsDefined check below turns that into null, as it does
            // a failed parse. A null addrType just fails the parse.
            var success = Enum.TryParse(addrType, true, out AddressType eAddressType);
            return success ? (Enum.IsDefined(typeof(AddressType), eAddressType) ? eAddressType : (AddressType?)null) : (AddressType?)null;
        }

        public static AddressType ValidateAddressType(string addrType)
        {
            var success = Enum.TryParse(addrType, true, out AddressType eAddressType);
            // The failed parse and the undefined-value case throw the same code 3002205, so a
            // caller cannot tell them apart.
            return success ? (Enum.IsDefined(typeof(AddressType), eAddressType) ? eAddressType : throw new GARTEVIOException(3002205, GeneralError.GE3002205))
                           : throw new GARTEVIOException(3002205, GeneralError.GE3002205);
        }

        public static Visibility? GetVisibility(string visibility)
        {
            var success = Enum.TryParse(visibility, true, out Visibility eVisibility);
            return success ? (Enum.IsDefined(typeof(Visibility), eVisibility) ? eVisibility : (Visibility?)null) : (Visibility?)null;
        }

        public static Visibility ValidateVisibility(string visibility)
        {
            var success = Enum.TryParse(visibility, true, out Visibility eVisibility);
            // Same two-step check as ValidateAddressType; either failure throws 3002206.
            return success ? (Enum.IsDefined(typeof(Visibility), eVisibility) ? eVisibility : throw new GARTEVIOException(3002206, GeneralError.GE3002206))
                           : throw new GARTEVIOException(3002206, GeneralError.GE3002206);
        }

        /// <summary>
        /// Matching ignores case and "" counts as None; a null option throws NullReferenceException
        /// from ToLower, not the GARTEVIOException.
        /// </summary>
        public static YesNoOption ConvertYesNoOption(string propertyName, string option)
        {
            YesNoOption _option;
            switch (option.ToLower())
            {
                case "":
                case "none":
                    _option = YesNoOption.None;
                    break;
                case "yes":
                    _option = YesNoOption.Yes;
                    break;
                case "no":
                    _option = YesNoOption.No;
                    break;
                default:
                    throw new GARTEVIOException(5005001, $"Invalid request! {propertyName} only accepts: None, Yes, No");
            }
            return _option;
        }

        public static Role? GetRole(this string role)
        {
            // T is Role? rather than Role, so when nothing matches, ParseAttribute reaches
            // GetDefault, sees a non-enum type and returns null, which sends control to the plain
            // name parse below. Example: "" gives null from ParseAttribute, TryParse fails, and
            // the method returns null.
            var retVal = role.ParseAttribute<Role?>();
            if (retVal == null)
            {
                var success = Enum.TryParse(role, true, out Role eRole);
                return success ? (Enum.IsDefined(typeof(Role), eRole) ? eRole : (Role?)null) : (Role?)null;
            }
            // A match found through an attribute is still checked with IsDefined before it is
            // returned.
            return Enum.IsDefined(typeof(Role), retVal) ? retVal : (Role?)null;
        }

        public static Role ValidateRole(string role)
        {
            // Same lookup order as GetRole, but every failure path throws 2013018 instead of
            // returning null.
            var retVal = role.ParseAttribute<Role?>();
            if (retVal == null)
            {
                var success = Enum.TryParse(role, true, out Role eRole);
                return success ? (Enum.IsDefined(typeof(Role), eRole) ? eRole :
                                   throw new GARTEVIOException(2013018, GeneralError.GE2013018))
                               : throw new GARTEVIOException(2013018, GeneralError.GE2013018);
            }
            // retVal is non-null on this path, so .Value is reached only for a defined member.
            return Enum.IsDefined(typeof(Role), retVal) ? retVal.Value :
                                                          throw new GARTEVIOException(2013018, GeneralError.GE2013018);
        }

        public static TemplateEmail? GetTemplateEmail(string templateEmail)
        {
            // Same attribute-then-name lookup as GetRole, applied to TemplateEmail.
            var retVal = templateEmail.ParseAttribute<TemplateEmail?>();
            if (retVal == null)
            {
                var success = Enum.TryParse(templateEmail, true, out TemplateEmail eTemplateEmail);
                return success ? (Enum.IsDefined(typeof(TemplateEmail), eTemplateEmail) ? eTemplateEmail : (TemplateEmail?)null) : (TemplateEmail?)null;
            }
            return Enum.IsDefined(typeof(TemplateEmail), retVal) ? retVal : (TemplateEmail?)null;
        }

        public static TemplateEmail ValidateTemplateEmail(string templateEmail)
        {
            var retVal = templateEmail.ParseAttribute<TemplateEmail?>();
            if (retVal == null)
            {
                var success = Enum.TryParse(templateEmail, true, out TemplateEmail eTemplateEmail);
                return success ? (Enum.IsDefined(typeof(TemplateEmail), eTemplateEmail) ? eTemplateEmail :
                                           throw new GARTEVIOException(2003005, GeneralError.GE2003005))
                               : throw new GARTEVIOException(2003005, GeneralError.GE2003005);
            }
            // All three failure paths share code 2003005.
            return Enum.IsDefined(typeof(TemplateEmail), retVal) ? retVal.Value :
                                                          throw new GARTEVIOException(2003005, GeneralError.GE2003005);
        }

        /// <summary>
        /// Method that tries to parse a value to an Enum attribute (e.g. [EnumMember], [Description]) or value.
        /// </summary>
        /// <typeparam name="T">The generic Enum type.</typeparam>
        /// <param name="value">The value to parse. This can be a value defined in a [EnumMember] or [Description] attribute, or the name of the member name.</param>
        /// <param name="ignoreCase">Indicates whether to ignore case when comparing attributes [Default is true].</param>
        /// <param name="attribute">Type of attribute (e.g. [EnumMemberAttribute], [DescriptionAttribute]). Null will match any attribute [Default is null].</param>
        /// <returns>The parsed Enum generic type.</returns>
        public static T ParseAttribute<T>(this string value, bool ignoreCase = true, Type attribute = null)
        {
            var enumType = typeof(T);
            // Null or empty input returns default(T) before any reflection. That is null for a
            // nullable enum and the zero value for a plain enum; GetDefault's preference for None
            // is not applied here.
            if (string.IsNullOrEmpty(value))
                return default(T);

            var stringComparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            // For a nullable enum such as Role?, the fields of the underlying enum are scanned,
            // and the boxed member value casts to T either way. Fields are tried in declaration
            // order and the first match wins.
            foreach (var vField in (Nullable.GetUnderlyingType(enumType) == null
                    ? enumType.GetFields()
                    : Nullable.GetUnderlyingType(enumType).GetFields()))
            {
                // checks with EnumMemberAttribute and any attribute except if custom params are given
                if (attribute == null || attribute == typeof(System.Runtime.Serialization.EnumMemberAttribute))
                {
                    // A field carrying [EnumMember] is decided by that attribute alone: a mismatch
                    // continues to the next field and skips its Description and name checks.
                    // Example: a member Admin marked [EnumMember(Value = "administrator")] does
                    // not match "Admin" here.
                    if (Attribute.GetCustomAttribute(vField, typeof(EnumMemberAttribute)) is EnumMemberAttribute oCurrentAttribute)
                    {
                        if (!string.Equals(oCurrentAttribute.Value, value, stringComparison))
                            continue;

                        return (T)vField.GetValue(null);
                    }
                }

                // Reached for a field without [EnumMember], or when attribute names
                // DescriptionAttribute; the same continue rule applies to [Description]. Any other
                // attribute type skips both blocks, leaving only the name comparison.
                if (attribute == null || attribute == typeof(System.ComponentModel.DescriptionAttribute))
                {
                    if (Attribute.GetCustomAttribute(vField, typeof(DescriptionAttribute)) is DescriptionAttribute oCurrentAttribute)
                    {
                        if (!string.Equals(oCurrentAttribute.Description, value, stringComparison))
                            continue;

                        return (T)vField.GetValue(null);
                    }
                }

                // checks with enum member name if no attribute is defined
                if (!string.Equals(vField.Name, value, stringComparison))
                    continue;

                return (T)vField.GetValue(null);
            }

            // No field matched. For a nullable enum GetDefault returns null, which is what lets
            // GetRole and the other Role and TemplateEmail methods fall back to Enum.TryParse.
            return GetDefault<T>();
        }

        public static T GetDefault<T>()
        {
            // A nullable enum type is not IsEnum, so it gets null here.
            if (!typeof(T).IsEnum)
                return default(T);

            // Order of preference for a plain enum: first a member named None in any case, then a
            // member whose value is 0, and failing both an ArgumentException.
            if (IsDefined<T>("None"))
                return (T)Enum.Parse(typeof(T), "None", true);

            if (IsDefined<T>(0))
                return (T)Enum.ToObject(typeof(T), 0);

            throw new ArgumentException("No default value found for type " + typeof(T).FullName);
        }

        private static bool IsDefined<T>(string strEnumText)
        {
            Type enumType = typeof(T);
            if (enumType.IsEnum != true)
                return false;

            // FirstOrDefault gives null when no name matches, and IsNullOrWhiteSpace turns that
            // into false.
            return !string.IsNullOrWhiteSpace(Enum.GetNames(enumType).FirstOrDefault(key => string.Equals(key, strEnumText, StringComparison.OrdinalIgnoreCase)));
        }

        private static bool IsDefined<T>(int iEnumValue)
        {
            Type enumType = typeof(T);
            if (enumType.IsEnum != true)
                return false;

            // The cast to int[] needs an int-backed enum; the array Enum.GetValues returns for
            // another underlying type does not cast.
            return ((int[])Enum.GetValues(enumType)).Where(key => key == iEnumValue).Any();
        }

        public static DocumentType ValidateDocumentType(string type)
        {
            var success = Enum.TryParse(type, true, out DocumentType eDocType);
            // Same parse-and-IsDefined check as the others, with code 3008001 for either failure.
            return success ? (Enum.IsDefined(typeof(DocumentType), eDocType) ? eDocType : throw new GARTEVIOException(3008001, GeneralError.GE3008001))
                           : throw new GARTEVIOException(3008001, GeneralError.GE3008001);
        }
    }
}
