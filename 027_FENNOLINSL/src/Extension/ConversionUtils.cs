using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Mvc;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;

namespace FENNOLIN.SL.Extension
{
    /// <summary>
    /// Lenient conversions of request and setting values: null, empty or unreadable input gives
    /// the type's empty value instead of an exception.
    /// </summary>
    public static partial class ConversionUtils
    {
        /// <summary>
        /// File formats a user or domain may prefer for printing and saving.
        /// </summary>
        public enum FormatFile { PDF, TIF }

        public static string ConvertToString(this object value) => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;

        public static string NullToString(this object value) => value == null ? string.Empty : value.ToString();

        public static long ConvertToLong(this object value)
            => long.TryParse(ConvertToString(value).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : 0;

        public static long ConvertToInt64(this object value) => ConvertToLong(value);

        public static int ConvertToInt(this object value)
            => int.TryParse(ConvertToString(value).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : 0;

        /// <summary>
        /// "true"/"false" in any case, or a number where anything but 0 is true; anything else is false.
        /// </summary>
        public static bool ToBoolean(this object value)
        {
            var text = ConvertToString(value).Trim();
            if (bool.TryParse(text, out var flag)) return flag;
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) && number != 0;
        }

        /// <summary>
        /// The stored preference ("PDF", "TIF" in any case); anything else gives PDF.
        /// </summary>
        public static FormatFile EnumFileFormat(this string value)
            => Enum.TryParse(value?.Trim(), true, out FormatFile format) && Enum.IsDefined(typeof(FormatFile), format) ? format : FormatFile.PDF;

        /// <summary>
        /// The time zone of a stored zone id; an empty id gives the server's own zone.
        /// </summary>
        public static TimeZoneInfo GetTimeZoneInfo(this string timeZoneId)
            => string.IsNullOrWhiteSpace(timeZoneId) ? TimeZoneInfo.Local : TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);

        public static string UppercaseFirst(this string value)
            => string.IsNullOrEmpty(value) ? string.Empty : char.ToUpper(value[0]) + value.Substring(1);

        /// <summary>
        /// A stored UTC date shown in the user's time zone with the user's pattern (kept literal by the
        /// invariant culture); null or DBNull gives "". A date of Kind Local throws, as in DateConversionUtils.
        /// </summary>
        public static string FormatDateTimeToString(this object date, string timeZoneId, string format)
        {
            if (date == null || date is DBNull) return string.Empty;
            var value = date is DateTime dateTime ? dateTime : Convert.ToDateTime(date, CultureInfo.InvariantCulture);
            return TimeZoneInfo.ConvertTimeFromUtc(value, GetTimeZoneInfo(timeZoneId)).ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Fills a new T from a query row: a column named prefix + name (e.g. "xUserID") sets the
        /// property of that name, matched ignoring case; lowercaseRowKey lowers the name first.
        /// Columns without the prefix, without a property, or whose value is null are skipped.
        /// </summary>
        public static T MapGrid<T>(this IDictionary<string, object> row, string columnPrefix = "x", bool lowercaseRowKey = false)
        {
            var record = Activator.CreateInstance<T>();
            foreach (var column in row)
            {
                if (!column.Key.StartsWith(columnPrefix ?? string.Empty) || column.Value == null || column.Value is DBNull) continue;
                var name = column.Key.Substring((columnPrefix ?? string.Empty).Length);
                var property = typeof(T).GetProperty(lowercaseRowKey ? name.ToLowerInvariant() : name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanWrite) continue;
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                object value = type == typeof(string) ? ConvertToString(column.Value)
                    : type == typeof(bool) ? ToBoolean(column.Value)
                    : type.IsEnum ? Enum.ToObject(type, Convert.ToInt64(column.Value, CultureInfo.InvariantCulture))
                    : Convert.ChangeType(column.Value, type, CultureInfo.InvariantCulture);
                property.SetValue(record, value);
            }
            return record;
        }

        /// <summary>
        /// The option list stored as defaultPath\name.xml, e.g. "C:\cfg" and "MaxAttempt" give
        /// "C:\cfg\MaxAttempt.xml".
        /// </summary>
        public static XmlItems GetXmlByName(this string defaultPath, string name) => XmlFile.Load<XmlItems>(defaultPath + "\\" + name + ".xml");

        /// <summary>
        /// The items of the option file defaultPath\name.xml as option tags.
        /// </summary>
        public static string ConvertXmlToDropdownOptionByName(string defaultPath, string name)
            => ConvertXmlToDropdownOption(GetXmlByName(defaultPath, name));

        /// <summary>
        /// One option tag per entry (key as value, value as text), in the dictionary's order;
        /// withEmpty puts an empty option first.
        /// </summary>
        public static string ToDropDownHtml(this IDictionary items, bool withEmpty = false)
        {
            var html = new StringBuilder(withEmpty ? "<option value=\"\"></option>" : string.Empty);
            foreach (DictionaryEntry item in items)
                html.AppendFormat("<option value=\"{0}\">{1}</option>", HttpUtility.HtmlAttributeEncode(ConvertToString(item.Key)), HttpUtility.HtmlEncode(ConvertToString(item.Value)));
            return html.ToString();
        }

        /// <summary>
        /// The side-bar list item of a folder: a link to its MenuLink carrying its key and value
        /// link, with an icon when useIcon is set, and its children nested below.
        /// </summary>
        public static TagBuilder CreateMenuList(ContextMenuAction.Model model, string iconCss, string linkCss, bool useIcon)
        {
            var link = new TagBuilder("a");
            link.AddCssClass(linkCss);
            link.MergeAttribute("href", model.MenuLink);
            link.MergeAttribute("data-key", model.Key);
            link.MergeAttribute("data-value", model.ValueLink);
            link.InnerHtml = (useIcon ? "<i class=\"" + HttpUtility.HtmlAttributeEncode(iconCss) + "\"></i> " : string.Empty) + HttpUtility.HtmlEncode(model.Text);
            if (!useIcon) link.AddCssClass(iconCss);
            var item = new TagBuilder("li");
            item.MergeAttribute("id", model.Key);
            item.InnerHtml = link.ToString();
            if (model.Children != null && model.Children.Any())
                item.InnerHtml += "<ul>" + string.Concat(model.Children.Select(c => CreateMenuList(c, iconCss, linkCss, useIcon).ToString())) + "</ul>";
            return item;
        }
    }
}
