using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Services.Identity;

namespace FENNOLIN.SL.Extension
{
    /// <summary>
    /// The conversions only the Admin handlers call: settings pages mapped to and from the stored
    /// user configuration, stored passwords, user selections, and list wrappers over Localize.
    /// </summary>
    public static partial class ConversionUtils
    {
        /// <summary>
        /// The Description text of an enum member (e.g. a role); null when it has none.
        /// </summary>
        public static string GetDescription(this Enum value) => IdentityCollaborator.GetDescription(value);

        /// <summary>
        /// A password as stored (encrypted with the product's default key), and back.
        /// </summary>
        public static string EncryptPassword(this string value) => FENNOLIN.Secure.InfoSecure.GARTEVIOEncrypt(value);

        public static string DecryptPassword(this string value) => FENNOLIN.Secure.InfoSecure.GARTEVIODecrypt(value);

        /// <summary>
        /// The drop-down choices of the option file name.xml in the default XML folder.
        /// </summary>
        public static IEnumerable<SelectListItem> ConvertXmlToSelectItemByName(this string defaultPath, string name)
            => GetXmlByName(defaultPath, name).ConvertXmlToSelectListItem();

        /// <summary>
        /// The attachment format an address parser takes for an "attach as PDF" choice: PDF or TIF.
        /// </summary>
        public static string FileFormat(this bool isPdf) => isPdf ? FormatFile.PDF.ToString() : FormatFile.TIF.ToString();

        /// <summary>
        /// A flag as stored in a setting: "1" or "0".
        /// </summary>
        public static string BoolToString(this bool value) => value ? "1" : "0";

        /// <summary>
        /// A stored flag ("1", "true", any non-zero number) as a bool.
        /// </summary>
        public static bool StringToBool(string value) => ToBool(value);

        public static string BoolToString(this bool? value) => BoolToString(value == true);

        /// <summary>
        /// A stored UTC time in the user's time zone.
        /// </summary>
        public static DateTime? ConvertTimeFromUtc(DateTime utc, string timeZoneId)
            => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), GetTimeZoneInfo(timeZoneId));

        public static int? ConvertToNullableInt(this object value)
            => value == null || value is DBNull || string.IsNullOrWhiteSpace(value.ToString()) ? (int?)null : ConvertToInt(value);

        public static int[] ConvertToArrayInt(this string[] values) => (values ?? new string[0]).Select(v => ConvertToInt(v)).ToArray();

        /// <summary>
        /// A user's time format written for the browser's date picker ("A"/"a" for AM/PM) in .NET
        /// form ("tt"), so that it can format a date on the server.
        /// </summary>
        public static string TimeFormatForJs(string timeFormat)
            => ConvertToString(timeFormat).Replace("A", "tt").Replace("a", "tt");

        /// <summary>
        /// The bytes of an uploaded file sent as a data URL ("data:…;base64,…").
        /// </summary>
        public static byte[] CovertDataUriToByte(string dataUrl)
        {
            string data = ConvertToString(dataUrl);
            return Convert.FromBase64String(data.Substring(data.IndexOf(',') + 1));
        }

        /// <summary>
        /// A user selection (user ids separated by ";" or ",") as the users' names, ";"-separated.
        /// </summary>
        public static string FormatUserSelectionName(this IObjRetrieval objRetrieval, string userIds)
            => string.Join(";", FormatUserSelectionId(userIds).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => objRetrieval.GetUser(ConvertToLong(id))?.UserName));

        /// <summary>
        /// A user selection reduced to its user ids, ";"-separated, as it is stored.
        /// </summary>
        public static string FormatUserSelectionId(string selection)
            => string.Join(";", ConvertToString(selection).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim()).Where(s => ConvertToLong(s) > 0));

        public static IDictionary PriorityList(this IDictionary dataSource) => Localize.PriorityList(dataSource);

        public static IDictionary DestinationTypeList(this IDictionary dataSource) => Localize.DestinationTypeList(dataSource);

        public static IDictionary RouteTypeList(this IDictionary dataSource) => Localize.RouteTypeList(dataSource);

        public static IDictionary SyncIntervalList(this IDictionary dataSource) => Localize.SyncIntervalList(dataSource);

        public static IDictionary SyncProviderList(this IDictionary dataSource) => Localize.SyncProviderList(dataSource);

        /// <summary>
        /// A stored file-format setting (PDF or TIF; anything else PDF), IsSet carried to the page
        /// and back as BuildConfigType and BuildDomainConfig do.
        /// </summary>
        public static ConfigType<string, bool> BuildConfigTypeFormat(this DomainConfig config)
            => new ConfigType<string, bool> { Value = EnumFileFormat(config?.ConfigValue).ToString(), IsSet = config?.IsSet == 1 };

        public static DomainConfig BuildDomainConfigFormat(this ConfigType<string, bool> setting, long domainID, string configID)
            => new DomainConfig { DomainID = domainID, ConfigID = configID, ConfigValue = EnumFileFormat(setting?.Value).ToString(), IsSet = (byte)(setting?.IsSet == true ? 1 : 0) };

        /// <summary>
        /// Adds the choice lists of sources (property name to XmlItems) to the entries of map of the
        /// same name, or as entries of their own; gives map.
        /// </summary>
        public static Dictionary<string, ConfigAttributeModel> AddConfigSource(this Dictionary<string, ConfigAttributeModel> sources, Dictionary<string, ConfigAttributeModel> map)
        {
            foreach (var source in sources)
            {
                if (map.TryGetValue(source.Key, out var entry)) entry.XmlItems = source.Value.XmlItems;
                else map[source.Key] = source.Value;
            }
            return map;
        }

        /// <summary>
        /// A settings page model from a map of its property names to stored settings: each property
        /// named in the map takes the stored value of the entry's ConfigId (from configs), else the
        /// entry's own Value; a ConfigType property gets the value with the entry's choices and the
        /// stored IsSet.
        /// </summary>
        public static T MapConfigType<T>(this Dictionary<string, ConfigAttributeModel> map, List<UserConfig> configs = null) where T : new()
        {
            var model = new T();
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite && map.ContainsKey(p.Name)))
            {
                var entry = map[property.Name];
                object value = entry.Value;
                var stored = configs?.FirstOrDefault(c => string.Equals(c.ConfigID, entry.ConfigId, StringComparison.OrdinalIgnoreCase));
                if (stored != null) value = stored.ConfigValue;

                var type = property.PropertyType;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ConfigType<,>))
                {
                    var setting = Activator.CreateInstance(type);
                    var args = type.GetGenericArguments();
                    type.GetProperty("Value").SetValue(setting, ChangeType(value, args[0]));
                    if (args[1] == typeof(IEnumerable<SelectListItem>) && entry.XmlItems != null)
                        type.GetProperty("Source").SetValue(setting, entry.XmlItems.BuildConfigType(ConvertToString(value)).Source);
                    else if (args[1] == typeof(bool))
                        type.GetProperty("Source").SetValue(setting, ToBool(value));
                    type.GetProperty("IsSet").SetValue(setting, stored?.IsSet ?? false);
                    property.SetValue(model, setting);
                }
                else
                    property.SetValue(model, ChangeType(value, type));
            }
            return model;
        }

        /// <summary>
        /// The user's settings to store from a settings page model: one entry per map entry with a
        /// ConfigId, the value of the property of the same name (a ConfigType's Value and IsSet).
        /// </summary>
        public static List<UserConfig> ModelToUserConfig<T>(this Dictionary<string, ConfigAttributeModel> map, T model, long userID)
        {
            var configs = new List<UserConfig>();
            foreach (var entry in map.Where(e => !string.IsNullOrEmpty(e.Value.ConfigId)))
            {
                var property = typeof(T).GetProperty(entry.Key);
                if (property == null) continue;
                object value = property.GetValue(model);
                bool isSet = value != null;
                if (value != null && property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(ConfigType<,>))
                {
                    isSet = (bool)property.PropertyType.GetProperty("IsSet").GetValue(value);
                    value = property.PropertyType.GetProperty("Value").GetValue(value);
                }
                configs.Add(new UserConfig { UserID = userID, ConfigID = entry.Value.ConfigId, ConfigValue = value is bool flag ? BoolToString(flag) : ConvertToString(value), IsSet = isSet });
            }
            return configs;
        }

        /// <summary>
        /// cfgList (a new list when null) with the settings of model added.
        /// </summary>
        public static List<UserConfig> ModelToUserConfig<T>(List<UserConfig> cfgList, Dictionary<string, ConfigAttributeModel> map, T model, long userID)
        {
            cfgList = cfgList ?? new List<UserConfig>();
            cfgList.AddRange(map.ModelToUserConfig(model, userID));
            return cfgList;
        }

        private static object ChangeType(object value, Type type)
        {
            if (type == typeof(string)) return value == null ? null : ConvertToString(value);
            if (type == typeof(bool)) return ToBool(value);
            if (value == null || value is DBNull || (value is string text && text.Trim().Length == 0))
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            return target.IsEnum ? Enum.ToObject(target, ConvertToInt(value)) : Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
