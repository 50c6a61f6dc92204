/*
 * Copies property values between objects by reflection, matching names without regard to case.
 * CopyLongToString pairs each target property that ends in a suffix with the source property named
 * without that suffix, writes the source value into it as trimmed text, and can then run a full
 * same-name copy. CopyTo transfers each source property that has a same-named target property.
 * Each method changes the target it is given and returns it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace FENNOLIN.SL.Extension
{
    public static class CopyUtility
    {
        public static object CopyLongToString(this object source, object target, bool copyAll = false)
        {
            // Only properties declared directly on the target's type are mapped, so a string
            // AmountX receives the source's Amount.
            var map = GenerateLongToStringMap(target);
            return CopyToByMap(source, target, map, copyAll);
        }
        public static object CopyToByMap(this object source, object target,
            Dictionary<string, string> propertyMap, bool copyAll = false)
        {
            Type sourceType = source.GetType();
            Type targetType = target.GetType();
            foreach (var propertyMatch in propertyMap)
            {
                var sourcePropertyName = propertyMatch.Key;
                var targetPropertyName = propertyMatch.Value;
                var sourceProperty = sourceType.GetProperty(sourcePropertyName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                var targetProperty = targetType.GetProperty(targetPropertyName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                // A pair is skipped silently if either property is missing or the target property
                // is not a string.
                if (sourceProperty != null && targetProperty != null
                    && targetProperty.PropertyType == typeof(string))
                {
                    var sourcePropertyValue = sourceProperty.GetValue(source);
                    targetProperty.SetValue(target, sourcePropertyValue.ConvertToString().Trim());
                }
            }
            // The full copy runs after the mapped one, so a source property with the same name as
            // a suffixed target property overwrites the converted text.
            if (copyAll)
            {
                target = source.CopyTo(target);
            }
            return target;
        }
        public static object CopyTo(this object source, object target)
        {
            Type sourceType = source.GetType();
            Type targetType = target.GetType();
            // GetProperties without flags also returns public static properties, and SetValue
            // throws if a value cannot be assigned to the target property's type.
            foreach (var sourceProperty in sourceType.GetProperties())
            {
                string propertyName = sourceProperty.Name;
                var targetProperty = targetType.GetProperty(propertyName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (targetProperty != null)
                {
                    var sourcePropertyValue = sourceProperty.GetValue(source);
                    targetProperty.SetValue(target, sourcePropertyValue);
                }
            }
            return target;
        }
        public static Dictionary<string, string> GenerateLongToStringMap(this object target, string propertySuffix = "X")
        {
            var map = new Dictionary<string, string>();
            foreach (var property in target.GetType().GetProperties(
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                var targetPropertyName = property.Name;
                if (targetPropertyName.EndsWith(propertySuffix))
                {
                    // The name ends with the suffix, so the last occurrence is the trailing one:
                    // for OrderIdX, LastIndexOf gives 7 and Remove yields OrderId.
                    var targetPropertyNameWithoutSuffix = targetPropertyName
                        .Remove(targetPropertyName.LastIndexOf(propertySuffix));
                    map.Add(targetPropertyNameWithoutSuffix, targetPropertyName);
                }
            }
            return map;
        }
    }
}
