using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BL.UT.Val;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;
using AddrType = FENNOLIN.Entity.Types.AddressType;

namespace FENNOLIN.SL.Extension
{
    /// <summary>
    /// The conversions the handler folders share: stored domain and user settings to the pages'
    /// ConfigType values and back, flags as stored ("1"/"0"), option lists as markup, and the
    /// addresses of contacts as shown.
    /// </summary>
    public static partial class ConversionUtils
    {
        /// <summary>
        /// One setting of a user to store: the value posted, and whether the user sets it himself
        /// (isSet) instead of taking the domain's.
        /// </summary>
        public static UserConfig GetUserConfig(this long userID, string configID, string value, bool isSet)
            => new UserConfig { UserID = userID, ConfigID = configID, ConfigValue = value, IsSet = isSet };

        /// <summary>
        /// An on/off setting: the stored text, and as a flag ("1", "true", a non-zero number is on).
        /// A missing setting is off. IsSet carries the row's own IsSet over to the page and back.
        /// </summary>
        public static ConfigType<string, bool> BuildConfigType(this DomainConfig config)
            => new ConfigType<string, bool> { Value = config?.ConfigValue ?? string.Empty, Source = ToBool(config?.ConfigValue), IsSet = config?.IsSet == 1 };

        /// <summary>
        /// A drop-down setting: the stored value among the choices of xml (none stored: the first).
        /// </summary>
        public static ConfigType<string, IEnumerable<SelectListItem>> BuildConfigType(this XmlItems xml, DomainConfig config)
        {
            var setting = xml.BuildConfigType(config?.ConfigValue);
            setting.IsSet = config?.IsSet == 1;
            return setting;
        }

        public static ConfigType<string, IEnumerable<SelectListItem>> BuildConfigType(this DomainConfig config, XmlItems xml) => xml.BuildConfigType(config);

        /// <summary>
        /// A text setting; a missing one is empty.
        /// </summary>
        public static ConfigType<string, string> BuildConfigTypeString(this DomainConfig config)
        {
            var setting = BuildConfigTypeString(config?.ConfigValue);
            setting.IsSet = config?.IsSet == 1;
            return setting;
        }

        public static ConfigType<string, string> BuildConfigTypeString(this string value)
            => new ConfigType<string, string> { Value = value ?? string.Empty, Source = string.Empty };

        /// <summary>
        /// A flag shown as a checkbox (e.g. an agent's pooling): the checkbox state is IsSet.
        /// </summary>
        public static ConfigType<bool, string> BuildConfigType(this bool value)
            => new ConfigType<bool, string> { Value = value, Source = string.Empty, IsSet = value };

        public static ConfigType<int, string> BuildConfigType(this int? value)
            => new ConfigType<int, string> { Value = value ?? 0, Source = string.Empty };

        /// <summary>
        /// A list shown as it is (e.g. an agent's groups), no item chosen.
        /// </summary>
        public static ConfigType<string, IEnumerable<T>> BuildConfigType<T>(this List<T> source)
            => new ConfigType<string, IEnumerable<T>> { Value = string.Empty, Source = source };

        /// <summary>
        /// A data source (key to name) as drop-down choices, an empty choice first when withEmpty.
        /// </summary>
        public static ConfigType<string, IEnumerable<SelectListItem>> BuildConfigType(this IDictionary dataSource, bool withEmpty)
            => new ConfigType<string, IEnumerable<SelectListItem>>
            {
                Value = string.Empty,
                Source = (withEmpty ? new[] { new SelectListItem { Text = string.Empty, Value = string.Empty } } : new SelectListItem[0])
                    .Concat(ConvertDataSourcesToSelectListItem(dataSource)).ToList()
            };

        /// <summary>
        /// The row to store for a domain setting from its page value (text or chosen item).
        /// </summary>
        public static DomainConfig BuildDomainConfig<TSource>(this ConfigType<string, TSource> setting, long domainID, string configID)
            => new DomainConfig { DomainID = domainID, ConfigID = configID, ConfigValue = setting.Value, IsSet = (byte)(setting.IsSet ? 1 : 0) };

        /// <summary>
        /// The row to store for an on/off domain setting: the flag as "1" or "0".
        /// </summary>
        public static DomainConfig BuildDomainConfig(this ConfigType<string, bool> setting, long domainID, string configID)
            => new DomainConfig { DomainID = domainID, ConfigID = configID, ConfigValue = setting.Source ? "1" : "0", IsSet = (byte)(setting.IsSet ? 1 : 0) };

        /// <summary>
        /// A checkbox value posted as text ("true"/"false") in its stored form: "1" or "0".
        /// </summary>
        public static string StringToBoolInt(this string value) => ToBool(value) ? "1" : "0";

        /// <summary>
        /// An option list as "value||text" entries (e.g. the address books to move contacts to).
        /// </summary>
        public static string[] BuildStringArrayType(this XmlItems xml)
            => (xml?.Items ?? new List<Item>()).Select(i => i.Value + "||" + i.Text).ToArray();

        /// <summary>
        /// An option list as option tags, in its order.
        /// </summary>
        public static string ConvertXmlToDropdownOption(this XmlItems xml)
            => string.Concat((xml?.Items ?? new List<Item>()).Select(i => string.Format("<option value=\"{0}\">{1}</option>",
                HttpUtility.HtmlAttributeEncode(i.Value), HttpUtility.HtmlEncode(i.Text))));

        /// <summary>
        /// A stored address as shown: a password after "pwd=" masked.
        /// </summary>
        public static string FormatDisplayAddr(this object address) => DataManipulate.HidePassword(ConvertToString(address), "pwd");

        public static string FormatPrefAddr(this object address) => FormatDisplayAddr(address);

        /// <summary>
        /// The notice addresses (";"-separated as stored) as shown: ","-separated, passwords masked.
        /// </summary>
        public static string FormatNotiAddr(this object addresses)
            => string.Join(",", ConvertToString(addresses).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => FormatDisplayAddr(a.Trim())));

        /// <summary>
        /// The file format a parser takes from the page's value: a checkbox (true: PDF, false: TIF)
        /// or the format's name; anything else gives PDF.
        /// </summary>
        public static string FileFormat(this string format)
            => bool.TryParse(ConvertToString(format).Trim(), out bool pdf) ? (pdf ? FormatFile.PDF : FormatFile.TIF).ToString() : EnumFileFormat(format).ToString();

        /// <summary>
        /// The one address of a contact entered in the generic form, parsed from the fields of its
        /// type (the form's validators name them), primary, with the notice e-mail when given.
        /// isUrl is set for an HTTP or FTP address. An address the parser refuses throws.
        /// </summary>
        public static List<ContactAddress> GetContactAddrList(ref bool isUrl, ref short addrTypeID, AddrGenericQuery model)
        {
            string format = FileFormat(model.Format), address = ConvertToString(model.Address).Trim();
            AddrParser parser = null;
            isUrl = addrTypeID == (short)AddrType.HTTP || addrTypeID == (short)AddrType.FTP;
            switch ((AddrType)addrTypeID)
            {
                case AddrType.Email: parser = new EmailParser(ConvertToString(model.Email).Trim(), format); break;
                case AddrType.Fax: parser = new TelcoParser(ConvertToString(model.FaxNumber).Trim()); break;
                case AddrType.Mobile: parser = new TelcoParser(ConvertToString(model.MobileNumber).Trim()); break;
                case AddrType.Phone: parser = new TelcoParser(ConvertToString(model.PhoneNumber).Trim()); break;
                case AddrType.HTTP:
                case AddrType.FTP: parser = new UrlParser(ConvertToString(model.Url).Trim(), ConvertToString(model.Username).Trim(), ConvertToString(model.Password).Trim(), format); break;
                case AddrType.File: parser = new FileParser(ConvertToString(model.Server).Trim(), ConvertToString(model.Path).Trim(), ConvertToString(model.Username).Trim(), ConvertToString(model.Password).Trim(), format); break;
                case AddrType.Printer: address = ConvertToString(model.Printer); break;
            }
            if (parser != null && !parser.IsValid) throw new Exception(parser.ErrorInfo);

            return new List<ContactAddress>
            {
                new ContactAddress
                {
                    AddressTypeID = addrTypeID,
                    IsPrimary = true,
                    NOR = true,
                    NOS = true,
                    DisplayName = ConvertToString(model.DisplayName),
                    CompanyName = ConvertToString(model.CompanyName),
                    DisplayAddress = parser?.DisplayAddr ?? address,
                    CanonicalAddress = parser?.CanonicalAddr ?? address,
                    NotifyAddress = string.IsNullOrWhiteSpace(model.NotifyEmail) ? string.Empty : new EmailParser(model.NotifyEmail.Trim(), format).CanonicalAddr,
                    Sequence = model.Sequence
                }
            };
        }

        /// <summary>
        /// A settings group from the page's flat posted fields: each property named in map takes the
        /// field of its name; a ConfigType property takes "name.Value" as its Value and "name.IsSet"
        /// (a checkbox: on when posted "true") as IsSet. Properties without a field keep their defaults.
        /// </summary>
        public static T MapFormData<T>(Dictionary<string, ConfigAttributeModel> map, FormModel[] formData) where T : new()
        {
            var model = new T();
            var fields = (formData ?? new FormModel[0]).Where(f => f?.Name != null).ToList();
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite && map.ContainsKey(p.Name)))
            {
                var type = property.PropertyType;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ConfigType<,>))
                {
                    var setting = Activator.CreateInstance(type);
                    var value = fields.LastOrDefault(f => f.Name == property.Name + ".Value");
                    if (value != null) type.GetProperty("Value").SetValue(setting, ChangeType(value.Value, type.GetGenericArguments()[0]));
                    type.GetProperty("IsSet").SetValue(setting, fields.Any(f => f.Name == property.Name + ".IsSet" && ToBool(f.Value)));
                    property.SetValue(model, setting);
                }
                else if (fields.Any(f => f.Name == property.Name))
                    property.SetValue(model, ChangeType(fields.Last(f => f.Name == property.Name).Value, type));
            }
            return model;
        }

        /// <summary>
        /// The posted value of the field named name; empty when it was not posted.
        /// </summary>
        public static string GetValueFormData(string name, FormModel[] formData)
            => ConvertToString((formData ?? new FormModel[0]).LastOrDefault(f => f?.Name == name)?.Value);

        // Localize's names, called on the IDs.
        public static string MessageType(this int msgTypeID) => Localize.MessageType(msgTypeID);

        public static string MessageStatus(this int statusID) => Localize.MessageStatus(statusID);

        public static string MessageStatus(this int statusID, string errorMsg) => Localize.MessageStatus(statusID, errorMsg);

        public static string Visibility(this int visibilityID) => Localize.Visibility(visibilityID);
    }
}
