using System.Collections.Generic;

namespace FENNOLIN.DL.DC
{
    /// <summary>
    /// Maps properties to columns for DbUtil's row reader: each MappingInfo entry is
    /// "PropertyName=FieldName".
    /// </summary>
    public class Mapper
    {
        public List<string> MappingInfo { get; } = new List<string>();

        public static string GetPropertyName(string key)
        {
            return key.Split('=')[0].Trim();
        }

        public static string GetField(string key)
        {
            string[] parts = key.Split('=');
            return (parts.Length > 1 ? parts[1] : parts[0]).Trim();
        }
    }
}
