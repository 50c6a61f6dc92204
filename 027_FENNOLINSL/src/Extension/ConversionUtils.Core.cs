using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;

namespace FENNOLIN.SL.Extension
{
    public static partial class ConversionUtils
    {
        /// <summary>
        /// Address book categories 3 and 5 are the external books (the tree views leave them out
        /// together); every other category is a book of the system's own.
        /// </summary>
        public static bool IsExternalAB(this int category) => category == 3 || category == 5;

        public static bool IsInternalAB(this int category) => !IsExternalAB(category);

        /// <summary>
        /// Numbers the recipients 1, 2, 3 … in list order, as the recipient grid shows them.
        /// </summary>
        public static void ResetOBRecipientSeqForView(this List<OBRecipientVM> recipients)
        {
            for (int i = 0; i < recipients.Count; i++)
                recipients[i].Seq = i + 1;
        }

        /// <summary>
        /// The recipients posted back by the page, their IDs (sent as text) set again as numbers.
        /// </summary>
        public static List<OBRecipientVM> RebindOBRecipientLongForSave(this List<OBRecipientVM> recipients)
        {
            foreach (var r in recipients)
            {
                r.UserID = ConvertToLong(r.UserIDVM);
                r.ContactID = ConvertToLong(r.ContactIDVM);
                r.TransactID = ConvertToLong(r.TransactIDVM);
                r.AddressID = ConvertToLong(r.AddressIDVM);
            }
            return recipients;
        }

        /// <summary>
        /// The notice addresses as shown on the page, a "pwd=" value replaced by "****".
        /// </summary>
        public static IEnumerable<string> MaskPassword(this List<OBNotify> notifyList)
            => notifyList.Select(n => FormatDisplayAddr(n.CanonicalAddress));

        /// <summary>
        /// A name not in existing: "a.pdf" becomes "a (1).pdf", "a (2).pdf" … (compared without case).
        /// </summary>
        public static string AutoRename(this string fileName, List<string> existing)
        {
            string name = Path.GetFileNameWithoutExtension(fileName), ext = Path.GetExtension(fileName), result = fileName;
            for (int i = 1; existing.Any(e => string.Equals(e, result, StringComparison.OrdinalIgnoreCase)); i++)
                result = string.Format("{0} ({1}){2}", name, i, ext);
            return result;
        }

        /// <summary>
        /// A date entered in the user's time zone, as UTC for the queries; an unset date gives null.
        /// </summary>
        public static DateTime? FormatDateTime(this DateTime value, string timeZoneId, CultureInfo culture)
        {
            if (value == DateTime.MinValue) return null;
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(value, DateTimeKind.Unspecified), GetTimeZoneInfo(timeZoneId));
        }

        /// <summary>
        /// A drop-down setting from an option list: the items as choices, value the one given
        /// (none given: the first item's), that item marked selected.
        /// </summary>
        public static ConfigType<string, IEnumerable<SelectListItem>> BuildConfigType(this XmlItems xml, string value = null)
        {
            var items = xml?.Items ?? new List<Item>();
            value = value ?? items.Select(i => i.Value).FirstOrDefault();
            return new ConfigType<string, IEnumerable<SelectListItem>>
            {
                Value = value,
                Source = items.Select(i => new SelectListItem { Text = i.Text, Value = i.Value, Selected = i.Value == value }).ToList()
            };
        }

        /// <summary>
        /// A data source (key to name) as drop-down choices.
        /// </summary>
        public static IEnumerable<SelectListItem> ConvertDataSourcesToSelectListItem(this IDictionary dataSource)
            => dataSource.Cast<DictionaryEntry>().Select(e => new SelectListItem { Value = ConvertToString(e.Key), Text = ConvertToString(e.Value) }).ToList();

        /// <summary>
        /// A data source (key to name) as an option list, item first when given. attrib names the
        /// kind of list (e.g. "AddressType"); the items carry text and value only.
        /// </summary>
        public static XmlItems ConvertDataSourcesToXml(this IDictionary dataSource, Item item = null, string attrib = "")
        {
            var xml = new XmlItems();
            if (item != null) xml.Items.Add(item);
            if (dataSource != null)
                foreach (DictionaryEntry e in dataSource)
                    xml.Items.Add(new Item(ConvertToString(e.Value), ConvertToString(e.Key)));
            return xml;
        }

        /// <summary>
        /// An option list as drop-down choices.
        /// </summary>
        public static IEnumerable<SelectListItem> ConvertXmlToSelectListItem(this XmlItems xml)
            => (xml?.Items ?? new List<Item>()).Select(i => new SelectListItem { Text = i.Text, Value = i.Value }).ToList();

        /// <summary>
        /// A stored UTC date shown in the user's time zone in the current culture's short date and
        /// time; null, DBNull or empty text gives "".
        /// </summary>
        public static string DateTimeToString(this object date, string userTimeZone)
        {
            if (IsEmptyDate(date)) return string.Empty;
            var value = date is DateTime dateTime ? dateTime : Convert.ToDateTime(date, CultureInfo.InvariantCulture);
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(value, DateTimeKind.Unspecified), GetTimeZoneInfo(userTimeZone)).ToString("g", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A date the user entered (text read in culture) in the user's time zone, as UTC text for
        /// the queries ("yyyy-MM-dd HH:mm:ss"); null, DBNull or empty text gives "".
        /// </summary>
        public static string DateTimeToString(this object date, string timeZoneId, CultureInfo culture)
        {
            if (IsEmptyDate(date)) return string.Empty;
            var value = date is DateTime dateTime ? dateTime : Convert.ToDateTime(date, culture ?? CultureInfo.InvariantCulture);
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(value, DateTimeKind.Unspecified), GetTimeZoneInfo(timeZoneId)).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A stored date written with format as it is (no time zone change); null or DBNull gives "".
        /// </summary>
        public static string FormatDateTimeToString(this object date, string format)
        {
            if (IsEmptyDate(date)) return string.Empty;
            var value = date is DateTime dateTime ? dateTime : Convert.ToDateTime(date, CultureInfo.InvariantCulture);
            return value.ToString(format, CultureInfo.InvariantCulture);
        }

        private static bool IsEmptyDate(object date) => date == null || date is DBNull || (date is string text && string.IsNullOrWhiteSpace(text));

        /// <summary>
        /// A flag column or setting as bool: true, "true", "1" or a non-zero number; anything else false.
        /// </summary>
        public static bool ToBool(this object value)
        {
            if (value == null || value is DBNull) return false;
            if (value is bool flag) return flag;
            string text = value.ToString().Trim();
            return text.Equals("true", StringComparison.OrdinalIgnoreCase) || (decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal number) && number != 0);
        }

        public static string ToJsonString(this object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);

        public static T DeserializeJsonString<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);

        /// <summary>
        /// The member of enum T whose number is value (given as number or text), e.g. 2 gives AddressType.Fax.
        /// </summary>
        public static T GetEnumByValue<T>(this object value) where T : struct
            => (T)Enum.ToObject(typeof(T), ConvertToInt(value));

        // Localize's lists, called on a data source.
        public static IDictionary AddrTypeList(this IDictionary dataSource) => Localize.AddrTypeList(dataSource);

        public static IDictionary VisibilityList(this IDictionary dataSource) => Localize.VisibilityList(dataSource);

        public static IDictionary ExtConnTypeList(this IDictionary dataSource) => Localize.ExtConnTypeList(dataSource);
    }
}
